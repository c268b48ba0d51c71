/*
 * Holds the state shared by a two-axis joint between two bodies: one anchor point and two rotation
 * axes, each bound to this joint when it is constructed. Setting Anchor rebuilds the joint in the
 * world, while UpdateDataFromLibrary writes the fields directly and triggers no rebuild. Loading
 * reads an optional "anchor" attribute and optional "axis1" and "axis2" child blocks, and saving
 * writes all three. Callers reach the axes by the indices 1 and 2.
 */
using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines an universal joint based on hinge.
	/// </summary>
	public abstract class UniversalJoint : Joint
	{
		Vec3 anchor;

		RotationAxis axis1;
		RotationAxis axis2;

		/// <summary>
		/// Creates the joint with the given bodies and axes.
		/// </summary>
		protected UniversalJoint( Body body1, Body body2, RotationAxis axis1, RotationAxis axis2 )
			: base( Type.Universal, body1, body2 )
		{
			this.axis1 = axis1;
			axis1._InitInternal( this );
			this.axis2 = axis2;
			axis2._InitInternal( this );
		}

		/// <summary>
		/// An anchor point.
		/// </summary>
		[Category( "General" )]
		public Vec3 Anchor
		{
			get { return anchor; }
			set
			{
				anchor = value;
				// Each assignment rebuilds the joint in the world, so code that sets several
				// values pays for one rebuild per set.
				ReCreateInWorld();
			}
		}

		/// <summary>
		/// A few information about first axis.
		/// </summary>
		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis1
		{
			get { return axis1; }
		}

		/// <summary>
		/// A few information about second axis.
		/// </summary>
		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis2
		{
			get { return axis2; }
		}

		public override string ToString()
		{
			string s = "Universal";
			if( !string.IsNullOrEmpty( Name ) )
				s += ": " + Name;
			return s;
		}

		public override Vec3 GetPosition()
		{
			// Once broken, the reported position follows Body1 instead of the stored anchor.
			if( Broken )
				return Body1.Position;
			else
				return Anchor;
		}

		/// <summary>
		/// Writes the fields instead of going through the Anchor and Direction setters, so no
		/// ReCreateInWorld call happens here.
		/// </summary>
		protected void UpdateDataFromLibrary( ref Vec3 anchor, ref Vec3 axis1Direction, ref Vec3 axis2Direction )
		{
			this.anchor = anchor;
			axis1.direction = axis1Direction;
			axis2.direction = axis2Direction;
		}

		protected internal override void OnCopyDataFrom( Joint source )
		{
			base.OnCopyDataFrom( source );

			UniversalJoint typedSource = (UniversalJoint)source;

			// Goes through the Anchor setter, so copying rebuilds the joint.
			Anchor = typedSource.anchor;
			Axis1._CopyDataFromInternal( typedSource.Axis1 );
			Axis2._CopyDataFromInternal( typedSource.Axis2 );
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// A missing attribute keeps the current anchor, and a missing axis block leaves that
			// axis unchanged, but an axis block that fails to load makes the whole load return
			// false.
			if( block.IsAttributeExist( "anchor" ) )
				Anchor = Vec3.Parse( block.GetAttribute( "anchor" ) );

			{
				TextBlock t = block.FindChild( "axis1" );
				if( t != null && !Axis1._LoadInternal( t, modelFileName ) )
					return false;
			}

			{
				TextBlock t = block.FindChild( "axis2" );
				if( t != null && !Axis2._LoadInternal( t, modelFileName ) )
					return false;
			}

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			// Unlike loading, saving writes the anchor and both axis blocks whatever their values.
			block.SetAttribute( "anchor", Anchor.ToString() );

			{
				TextBlock t = block.AddChild( "axis1" );
				Axis1._SaveInternal( t );
			}
			{
				TextBlock t = block.AddChild( "axis2" );
				Axis2._SaveInternal( t );
			}
		}

		protected override void OnDebugRender( DebugGeometry debugGeometry,
			float timeInterpolate, float alpha, bool simpleGeometry )
		{
			base.OnDebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );

			if( !Broken )
			{
				Vec3 anchor = Anchor;
				Vec3 offset;

				// Each axis is drawn as a segment centred on the anchor with the length of its
				// direction, so direction (1,0,0) gives a line from anchor-(0.5,0,0) to
				// anchor+(0.5,0,0).
				offset = Axis1.Direction * .5f;
				debugGeometry.AddLine( anchor - offset, anchor + offset );
				offset = Axis2.Direction * .5f;
				debugGeometry.AddLine( anchor - offset, anchor + offset );
			}
		}

		/// <summary>
		/// Indices start at 1, and any other index gives null, matching GetAxisIndex, which returns
		/// -1 for an axis this joint does not hold.
		/// </summary>
		public override BaseAxis GetAxisByIndex( int index )
		{
			if( index == 1 )
				return Axis1;
			if( index == 2 )
				return Axis2;
			return null;
		}

		public override int GetAxisIndex( BaseAxis axis )
		{
			if( axis == Axis1 )
				return 1;
			if( axis == Axis2 )
				return 2;
			return -1;
		}

		protected internal override void OnResetTransformFromModelDeclaration( Joint declarationJoint,
			ref Vec3 position, ref Quat rotation )
		{
			base.OnResetTransformFromModelDeclaration( declarationJoint, ref position, ref rotation );

			var castedDJ = (UniversalJoint)declarationJoint;

			// The declaration's anchor is rotated and then offset by position, and its axis
			// directions are only rotated; the setters then store the results.
			Anchor = position + castedDJ.Anchor * rotation;
			Axis1.Direction = castedDJ.Axis1.Direction * rotation;
			Axis2.Direction = castedDJ.Axis2.Direction * rotation;
		}
	}
}
