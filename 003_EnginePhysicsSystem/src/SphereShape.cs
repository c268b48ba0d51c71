using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines a sphere shape of rigid body.
	/// </summary>
	public sealed class SphereShape : Shape
	{
		float radius = 1;

		/// <summary>
		/// Internal use only.
		/// </summary>
		internal SphereShape( Body A )
			: base( Type.Sphere, A )
		{
		}

		/// <summary>
		/// Gets or sets the radius.
		/// </summary>
		[Category( "Sphere" )]
		[DefaultValue( 1.0f )]
		[RefreshProperties( RefreshProperties.Repaint )]
		public float Radius
		{
			get { return radius; }
			set
			{
				// Negative input is mirrored, so -2 gives radius 2; zero is raised to 0.01 to keep
				// the sphere non-degenerate.
				value = Math.Abs( value );
				//if equal zero then set to small size
				if( value == 0.0f )
					value = 0.01f;

				radius = value;
				// Volume and mass are derived from the radius, so their cached values must be
				// invalidated before the body is rebuilt.
				this.NeedUpdateCachedVolumeAndBodyMass();
				Body._ReCreateInWorldInternal();
			}
		}

		public override string ToString()
		{
			return "Sphere";
		}

		/// <summary>
		/// Creates a visualization of the sphere.
		/// </summary>
		/// <param name="debugGeometry">The debug geometry object to use for drawing.</param>
		protected internal override void OnDebugRender( DebugGeometry debugGeometry, ref Mat4 bodyTransform, bool simpleGeometry )
		{
			Mat4 m = bodyTransform;
			if( !IsIdentityTransform )
				m *= GetTransform();

			// Draws three great circles (XY, YZ, XZ planes), each as 32 segments of 2*PI/32
			// radians, so 96 lines per call.
			for( float radian = 0; radian < MathFunctions.PI * 2; radian += MathFunctions.PI * 2 / 32 )
			{
				float sin = MathFunctions.Sin16( radian );
				float cos = MathFunctions.Cos16( radian );
				// The segment end is recomputed from the next angle rather than reused, so each
				// circle closes on itself at 2*PI.
				float sin2 = MathFunctions.Sin16( radian + MathFunctions.PI * 2 / 32 );
				float cos2 = MathFunctions.Cos16( radian + MathFunctions.PI * 2 / 32 );

				debugGeometry.AddLine( m * ( new Vec3( cos, sin, 0 ) * radius ), m * ( new Vec3( cos2, sin2, 0 ) * radius ) );
				debugGeometry.AddLine( m * ( new Vec3( 0, cos, sin ) * radius ), m * ( new Vec3( 0, cos2, sin2 ) * radius ) );
				debugGeometry.AddLine( m * ( new Vec3( cos, 0, sin ) * radius ), m * ( new Vec3( cos2, 0, sin2 ) * radius ) );
			}
		}

		/// <summary>
		/// Checks whether the specified point lies into the shape.
		/// </summary>
		/// <param name="localPosition">The local position for verification.</param>
		/// <returns>True if the point lies into the shape.</returns>
		protected internal override bool OnIsContainsPoint( ref Vec3 localPosition )
		{
			// Strict comparison, so a point exactly on the surface is not counted as contained.
			return localPosition.LengthSqr() < radius * radius;
		}

		protected internal override float OnGetPointDistance( ref Vec3 localPosition )
		{
			// Points inside the sphere are clamped to distance 0; for radius 1 and a point at
			// length 3, the result is 2.
			float dist = localPosition.LengthFast() - radius;
			if( dist < 0 )
				dist = 0;
			return dist;
		}

		public override void GetGlobalBounds( out Bounds bounds )
		{
			Vec3 center = Body.position;
			if( !IsIdentityTransform )
			{
				Vec3 dir;
				Quat.Multiply( ref Body.rotation, ref localPosition, out dir );
				center.X += dir.X;
				center.Y += dir.Y;
				center.Z += dir.Z;
			}

			// A sphere's bounds do not depend on its rotation, so only the center is moved and the
			// box is center plus or minus radius on each axis.
			bounds = new Bounds( center - new Vec3( radius, radius, radius ),
				center + new Vec3( radius, radius, radius ) );
		}

		protected internal override void OnCopyDataFrom( Shape source )
		{
			base.OnCopyDataFrom( source );

			SphereShape typedSource = (SphereShape)source;

			// Goes through the property so the source radius is re-validated and the volume cache
			// and body are refreshed.
			Radius = typedSource.radius;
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

			// The default radius of 1 is not written, matching the load path that keeps the
			// default when the attribute is absent.
			if( radius != 1 )
				block.SetAttribute( "radius", radius.ToString() );
		}

		protected internal override float OnCalculateVolume()
		{
			// Sphere volume 4/3*PI*r^3; radius 1 gives about 4.19.
			return MathFunctions.PI * 4 / 3 * radius * radius * radius;
		}
	}
}
