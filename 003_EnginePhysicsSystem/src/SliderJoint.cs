/*
 * An abstract joint of type Slider between two bodies, with a single TranslationAxis that is bound
 * to the joint in the constructor and exposed as axis index 1. Copying, loading and saving
 * delegate the axis to its own methods, using an "axis" child block. Subclasses push the axis
 * direction through UpdateDataFromLibrary. The debug drawing adds a line of length equal to the
 * direction vector's, centred on the joint position.
 */
using System;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.Renderer;
using Engine.Utils;
using System.ComponentModel;

namespace Engine.PhysicsSystem
{
	public abstract class SliderJoint : Joint
	{
		Joint.TranslationAxis axis;

		protected SliderJoint( Body body1, Body body2, TranslationAxis axis )
			: base( Joint.Type.Slider, body1, body2 )
		{
			this.axis = axis;
			axis._InitInternal( this );
		}

		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[Category( "General" )]
		public TranslationAxis Axis
		{
			get { return axis; }
		}

		public override string ToString()
		{
			string n = "Slider";
			if( !string.IsNullOrEmpty( Name ) )
				n += ": " + Name;
			return n;
		}

		/// <summary>
		/// Returns the midpoint of the two bodies, or Body1's position once the joint is broken.
		/// Example: bodies at (0,0,0) and (2,0,0) give (1,0,0).
		/// </summary>
		public override Vec3 GetPosition()
		{
			if( Broken )
				return Body1.Position;
			else
				return ( Body1.Position + Body2.Position ) * 0.5f;
		}

		protected void UpdateDataFromLibrary( ref Vec3 axisDirection )
		{
			axis.direction = axisDirection;
		}

		protected internal override void OnCopyDataFrom( Joint source )
		{
			base.OnCopyDataFrom( source );

			var s = (SliderJoint)source;
			Axis._CopyDataFromInternal( s.Axis );
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// A missing "axis" child leaves the axis as it is. Only a failure of the axis load
			// fails the joint load.
			TextBlock block2 = block.FindChild( "axis" );
			if( block2 != null )
				if( !Axis._LoadInternal( block2, modelFileName ) )
					return false;

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			TextBlock axis1Block = block.AddChild( "axis" );
			Axis._SaveInternal( axis1Block );
		}

		protected override void OnDebugRender( Engine.Utils.DebugGeometry debugGeometry, float timeInterpolate, float alpha, bool simpleGeometry )
		{
			base.OnDebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );

			//axis
			if( !Broken )
			{
				Vec3 pos = GetPosition();
				// Half the direction vector on each side of the joint position, so a unit
				// direction gives a line of length 1.
				Vec3 d = Axis.Direction * 0.5f;
				debugGeometry.AddLine( pos - d, pos + d );
			}
		}

		public override Joint.BaseAxis GetAxisByIndex( int index )
		{
			// Only index 1 maps to the axis; any other index gives null, and GetAxisIndex mirrors
			// this by returning -1.
			if( index == 1 )
				return axis;
			return null;
		}

		public override int GetAxisIndex( Joint.BaseAxis axis )
		{
			if( this.axis == axis )
				return 1;
			return -1;
		}

		public override bool IsStability()
		{
			return true;
		}
	}
}
