/*
 * Base for spherical joints, holding an anchor point and three rotation axes that each belong to
 * this joint. Setting Anchor rebuilds the joint in the physics world. UpdateDataFromLibrary lets
 * subclasses write solver results back into the fields without a rebuild, and it derives the third
 * axis from the first two. Loading and saving use text blocks with one child block per axis.
 * Resetting from a model declaration moves the anchor and the first two axes into world space.
 */
using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Represents of a ball(spherical) joint.
	/// </summary>
	public abstract class BallJoint : Joint
	{
		Vec3 anchor;

		RotationAxis axis1;
		RotationAxis axis2;
		RotationAxis axis3;

		//initialization

		protected BallJoint( Body body1, Body body2,
			RotationAxis axis1, RotationAxis axis2, RotationAxis axis3 )
			: base( Joint.Type.Ball, body1, body2 )
		{
			// Each axis is bound to this joint before the base class or callers can use it through
			// GetAxisByIndex.
			this.axis1 = axis1;
			axis1._InitInternal( this );

			this.axis2 = axis2;
			axis2._InitInternal( this );

			this.axis3 = axis3;
			axis3._InitInternal( this );
		}

		/// <summary>
		/// Gets or sets the position of the anchor.
		/// </summary>
		[Category( "General" )]
		public Vec3 Anchor
		{
			get { return anchor; }
			set
			{
				anchor = value;
				// Any anchor change rebuilds the joint in the world, so setting it in a loop costs
				// one rebuild per assignment.
				ReCreateInWorld();
			}
		}

		/// <summary>
		/// Gets the first axis.
		/// </summary>
		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis1
		{
			get { return axis1; }
		}

		/// <summary>
		/// Gets the second axis.
		/// </summary>
		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis2
		{
			get { return axis2; }
		}

		/// <summary>
		/// Gets the third axis.
		/// </summary>
		[Category( "General" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public RotationAxis Axis3
		{
			get { return axis3; }
		}

		public override string ToString()
		{
			string s = "Ball";
			if( !string.IsNullOrEmpty( Name ) )
				s += ": " + Name;
			return s;
		}

		public override Vec3 GetPosition()
		{
			// A broken joint no longer has a meaningful anchor, so it reports the first body's
			// position instead.
			if( Broken )
				return Body1.Position;
			return Anchor;
		}

		protected void UpdateDataFromLibrary( ref Vec3 anchor,
			ref Vec3 axis1Direction, ref Vec3 axis2Direction )
		{
			// Fields are written directly here rather than through Anchor or Direction setters, so
			// syncing from the library does not trigger a rebuild.
			this.anchor = anchor;

			axis1.direction = axis1Direction;
			axis2.direction = axis2Direction;
			// Axis3 is always the cross product of axis1 and axis2; its stored direction is never
			// taken from the library.
			Vec3.Cross( ref axis1.direction, ref axis2.direction, out axis3.direction );
		}

		protected internal override void OnCopyDataFrom( Joint source )
		{
			base.OnCopyDataFrom( source );

			BallJoint s2 = (BallJoint)source;

			// Assigning through the Anchor property triggers ReCreateInWorld as part of the copy.
			Anchor = s2.anchor;

			Axis1._CopyDataFromInternal( s2.Axis1 );
			Axis2._CopyDataFromInternal( s2.Axis2 );
			Axis3._CopyDataFromInternal( s2.Axis3 );
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			if( block.IsAttributeExist( "anchor" ) )
				Anchor = Vec3.Parse( block.GetAttribute( "anchor" ) );

			// A missing axis child keeps that axis unchanged, but an axis that fails to load
			// aborts the whole joint load.
			TextBlock child = block.FindChild( "axis1" );
			if( child != null && !Axis1._LoadInternal( child, modelFileName ) )
				return false;

			child = block.FindChild( "axis2" );
			if( child != null && !Axis2._LoadInternal( child, modelFileName ) )
				return false;

			child = block.FindChild( "axis3" );
			if( child != null && !Axis3._LoadInternal( child, modelFileName ) )
				return false;

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			// Unlike the axes' children, the anchor is written unconditionally, even at the
			// origin.
			block.SetAttribute( "anchor", Anchor.ToString() );

			TextBlock child1 = block.AddChild( "axis1" );
			Axis1._SaveInternal( child1 );

			TextBlock child2 = block.AddChild( "axis2" );
			Axis2._SaveInternal( child2 );

			TextBlock child3 = block.AddChild( "axis3" );
			Axis3._SaveInternal( child3 );
		}

		protected override void OnDebugRender( Utils.DebugGeometry debugGeometry,
			float timeInterpolate, float alpha, bool simpleGeometry )
		{
			base.OnDebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );

			if( !Broken )
			{
				Vec3 pos = Anchor;
				Vec3 offset;

				// Only the first two axes are drawn, each as a unit-length line centred on the
				// anchor.
				offset = Axis1.Direction * .5f;
				debugGeometry.AddLine( pos - offset, pos + offset );

				offset = Axis2.Direction * .5f;
				debugGeometry.AddLine( pos - offset, pos + offset );
			}
		}

		public override BaseAxis GetAxisByIndex( int index )
		{
			switch( index )
			{
			// Indices are 1-based; any other value returns null, and GetAxisIndex returns -1 for
			// an axis not owned here.
			case 1: return axis1;
			case 2: return axis2;
			case 3: return axis3;
			}
			return null;
		}

		public override int GetAxisIndex( BaseAxis axis )
		{
			if( axis == axis1 )
				return 1;
			if( axis == axis2 )
				return 2;
			if( axis == axis3 )
				return 3;
			return -1;
		}

		protected internal override void OnResetTransformFromModelDeclaration(
			Joint declarationJoint, ref Vec3 position, ref Quat rotation )
		{
			base.OnResetTransformFromModelDeclaration( declarationJoint, ref position, ref rotation );

			BallJoint j = (BallJoint)declarationJoint;
			// The declaration's local anchor is rotated and offset by the instance transform.
			// Axis3 is not updated here.
			Anchor = position + j.Anchor * rotation;
			Axis1.Direction = j.Axis1.Direction * rotation;
			Axis2.Direction = j.Axis2.Direction * rotation;
		}
	}
}
