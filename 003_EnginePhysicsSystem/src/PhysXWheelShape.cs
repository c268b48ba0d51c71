/*
 * Wheel collision shape of a body, set by a radius. Radius changes mark cached volume and mass
 * stale and recreate the body. The containment and distance tests treat the wheel as a flat disk
 * in its local XZ plane. Bounds are a cube around the wheel centre, and the radius is saved only
 * when it is not 1.
 */
using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines a wheel shape of rigid body.
	/// </summary>
	public sealed class PhysXWheelShape : Shape
	{
		/// <summary>
		/// Saved only when it differs from 1.
		/// </summary>
		float radius = 1;

		/// <summary>
		/// The wheel's contact, as the driver reports it through the body.
		/// </summary>
		public struct ContactInfo
		{
		}

		internal PhysXWheelShape( Body body )
			: base( Type.PhysXWheel, body )
		{
		}

		[Category( "Wheel" )]
		[DefaultValue( 1.0f )]
		public float Radius
		{
			get { return radius; }
			set
			{
				// A negative radius becomes positive and zero becomes 0.01, as BoxShape does for
				// sizes.
				value = Math.Abs( value );
				if( value == 0.0f )
					value = .01f;
				radius = value;

				NeedUpdateCachedVolumeAndBodyMass();
				Body._ReCreateInWorldInternal();
			}
		}

		public override string ToString()
		{
			return "PhysXWheel";
		}

		protected internal override void OnDebugRender( DebugGeometry debugGeometry, ref Mat4 bodyTransform,
			bool simpleGeometry )
		{
			Mat4 m = bodyTransform;
			if( !IsIdentityTransform )
				m *= GetTransform();

			// The wheel turns about its local Y axis: its rim lies in the XZ plane.
			for( float radian = 0; radian < MathFunctions.PI * 2; radian += MathFunctions.PI * 2 / 32 )
			{
				// 32 segments, each from one angle to the next step of 2π/32.
				float next = radian + MathFunctions.PI * 2 / 32;
				debugGeometry.AddLine( m * ( new Vec3( MathFunctions.Cos16( radian ), 0, MathFunctions.Sin16( radian ) ) * radius ),
					m * ( new Vec3( MathFunctions.Cos16( next ), 0, MathFunctions.Sin16( next ) ) * radius ) );
			}
		}

		protected internal override bool OnIsContainsPoint( ref Vec3 localPosition )
		{
			// Only points exactly in the rim plane (Y == 0) and strictly inside the circle count.
			return localPosition.X * localPosition.X + localPosition.Z * localPosition.Z < radius * radius &&
				localPosition.Y == 0;
		}

		protected internal override float OnGetPointDistance( ref Vec3 localPosition )
		{
			// Radial excess over the radius, clamped at 0, combined with the height off the plane.
			// For radius 1 and point (4, 4, 0), the excess is 3, Y is 4, and the distance is 5.
			float dist = new Vec2( localPosition.X, localPosition.Z ).Length() - radius;
			return (float)Math.Sqrt( Math.Max( dist, 0 ) * Math.Max( dist, 0 ) + localPosition.Y * localPosition.Y );
		}

		public override void GetGlobalBounds( out Bounds bounds )
		{
			Vec3 center = Body.position;
			if( !IsIdentityTransform )
			{
				Vec3 offset;
				Quat.Multiply( ref Body.rotation, ref localPosition, out offset );
				center += offset;
			}
			// A cube of half size radius encloses the disk in any orientation, so the shape's
			// rotation is not needed.
			bounds = new Bounds( center - new Vec3( radius, radius, radius ), center + new Vec3( radius, radius, radius ) );
		}

		protected internal override void OnCopyDataFrom( Shape source )
		{
			base.OnCopyDataFrom( source );
			// Through the setter so mass and the body are refreshed.
			Radius = ( (PhysXWheelShape)source ).radius;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			if( block.IsAttributeExist( "radius" ) )
				Radius = float.Parse( block.GetAttribute( "radius" ) );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			if( radius != 1 )
				block.SetAttribute( "radius", radius.ToString() );
		}

		/// <summary>
		/// A wheel is a ray along its rim: it has no volume of its own.
		/// </summary>
		protected internal override float OnCalculateVolume()
		{
			return 0;
		}
	}
}
