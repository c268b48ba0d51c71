/*
 * Holds the shared data of a joint with one anchor point and two rotation axes, for subclasses
 * that bind it to a physics library. The subclass creates both RotationAxis objects, and the
 * constructor attaches them to this joint. Setting Anchor recreates the joint in the world, while
 * UpdateDataFromLibrary writes the anchor and directions straight into the fields without
 * recreating. The same data is copied from another joint, loaded and saved as an "anchor"
 * attribute plus "axis1" and "axis2" child blocks, and placed from a model declaration.
 */
#region Using Directives

using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

#endregion Using Directives

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Hinge2 joint.
	/// </summary>
	public abstract class Hinge2Joint : Joint
	{
		Vec3 anchor;
		RotationAxis axis1;
		RotationAxis axis2;

		protected Hinge2Joint( Body body1, Body body2, RotationAxis axis1, RotationAxis axis2 )
			: base( Type.Hinge2, body1, body2 )
		{
			this.axis1 = axis1;
			axis1._InitInternal( this );

			this.axis2 = axis2;
			axis2._InitInternal( this );
		}

		[Category( "General" )]
		public Vec3 Anchor
		{
			get { return anchor; }
			set 
			{
				anchor = value;
				ReCreateInWorld();
			}
		}

		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis1
		{
			get { return axis1; }
		}

		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis2
		{
			get { return axis2; }
		}

		public override string ToString()
		{
			string s = @"Hinge2";
			if( !string.IsNullOrEmpty( Name ) )
				s += ": " + Name;
			return s;
		}

		/// <summary>
		/// Once the joint is broken, the first body's position stands in for the anchor.
		/// </summary>
		public override Vec3 GetPosition()
		{
			if( Broken )
				return Body1.Position;
			return Anchor;
		}

		/// <summary>
		/// Writes the fields directly and skips the setters, so reading state back does not trigger
		/// ReCreateInWorld.
		/// </summary>
		protected void UpdateDataFromLibrary( ref Vec3 anchor, ref Vec3 axis1Direction, ref Vec3 axis2Direction )
		{
			this.anchor = anchor;
			this.axis1.direction = axis1Direction;
			this.axis2.direction = axis2Direction;
		}

		protected internal override void OnCopyDataFrom( Joint source )
		{
			base.OnCopyDataFrom( source );

			Hinge2Joint sourceHinge2 = (Hinge2Joint)source;

			// Going through the Anchor setter recreates this joint in the world; the axis data is
			// then copied into the existing axis objects.
			Anchor = sourceHinge2.anchor;

			Axis1._CopyDataFromInternal( sourceHinge2.Axis1 );
			Axis2._CopyDataFromInternal( sourceHinge2.Axis2 );
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// Every part is optional, and a missing attribute or child block keeps the current
			// value. An axis that fails to load makes the whole load fail, though the anchor may
			// already have been set.
			if( block.IsAttributeExist( "anchor" ) )
				Anchor = Vec3.Parse( block.GetAttribute( "anchor" ) );

			TextBlock axis1Block = block.FindChild( "axis1" );
			if( axis1Block != null )
			{
				if( !Axis1._LoadInternal( axis1Block, modelFileName ) )
					return false;
			}

			TextBlock axis2Block = block.FindChild( "axis2" );
			if( axis2Block != null )
			{
				if( !Axis2._LoadInternal( axis2Block, modelFileName ) )
					return false;
			}

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			block.SetAttribute( "anchor", Anchor.ToString() );

			TextBlock axis1Block = block.AddChild( "axis1" );
			Axis1._SaveInternal( axis1Block );

			TextBlock axis2Block = block.AddChild( "axis2" );
			Axis2._SaveInternal( axis2Block );
		}

		protected override void OnDebugRender( DebugGeometry debugGeometry, float timeInterpolate, float alpha, bool simpleGeometry )
		{
			base.OnDebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );

			// Draws a line along each axis through the anchor, half the direction on each side, so
			// a unit direction gives a line one unit long.
			if( !Broken )
			{
				Vec3 anchorPos = Anchor;
				Vec3 v = Axis1.Direction * 0.5f;
				debugGeometry.AddLine( anchorPos - v, anchorPos + v );
				v = Axis2.Direction * 0.5f;
				debugGeometry.AddLine( anchorPos - v, anchorPos + v );
			}
		}

		/// <summary>
		/// Axis indices are 1-based: 1 and 2 map to the two axes, and any other index returns null.
		/// </summary>
		public override BaseAxis GetAxisByIndex( int index )
		{
			if( index == 1 )
				return axis1;
			if( index == 2 )
				return axis2;
			return null;
		}

		/// <summary>
		/// Returns -1 for an axis that matches neither stored axis.
		/// </summary>
		public override int GetAxisIndex( BaseAxis axis )
		{
			if( axis == axis1 )
				return 1;
			if( axis == axis2 )
				return 2;
			return -1;
		}

		/// <summary>
		/// Sets the suspension. (ODE engine).
		/// </summary>
		public virtual void SetODESuspension( float erp, float cfm )
		{
			// This base version only logs that the running driver lacks the feature, naming that
			// driver.
			Log.Fatal( "Hinge2Joint: SetODESuspension are not implemented for \"{0}\" physics library.", PhysicsWorld.Instance.DriverName );
		}

		protected internal override void OnResetTransformFromModelDeclaration( Joint declarationJoint, ref Vec3 position, ref Quat rotation )
		{
			// Places the joint from its declaration: the declared anchor is transformed by
			// rotation and offset by position, while both axis directions are transformed by
			// rotation alone.
			base.OnResetTransformFromModelDeclaration( declarationJoint, ref position, ref rotation );
			Hinge2Joint j = (Hinge2Joint)declarationJoint;
			Anchor = position + j.Anchor * rotation;
			Axis1.Direction = j.Axis1.Direction * rotation;
			Axis2.Direction = j.Axis2.Direction * rotation;
		}
	}
}
