/*
 * Implements a capsule collision shape: a cylinder along local Z of length Length, closed by
 * hemispheres of radius Radius at each end. The Length and Radius setters keep halfOfLength in
 * sync, mark the cached volume and body mass for update, and recreate the owning body in the
 * world. The debug drawing, point containment, point distance and global bounds all read
 * halfOfLength and radius. Load, save and copy go through the same setters, so values read from
 * data get the same sign and zero handling.
 */
#region Using Directives

using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

#endregion

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Shape - Capsule.
	/// </summary>
	public sealed class CapsuleShape : Shape
	{
		/// <summary>
		/// Full cylinder length between the two hemisphere centres; radius is not included.
		/// </summary>
		float length = 1.0f;
		/// <summary>
		/// Must always equal length * 0.5; only the Length setter writes it after construction.
		/// </summary>
		float halfOfLength = 1.0f * .5f; //precalculated caching value for physics engine specific, not serializable.
		float radius = 1.0f;

		internal CapsuleShape( Body body )
			: base( Type.Capsule, body )
		{
		}

		/// <summary>
		/// Length of the capsule.
		/// </summary>
		[RefreshProperties( RefreshProperties.Repaint )]
		[Category( "Capsule" )]
		[DefaultValue( 1.0f )]
		public float Length
		{
			get { return length; }
			set
			{
				// Negative input is flipped and zero is replaced by 0.01, so length stays strictly
				// positive; for example -2 becomes 2.
				value = Math.Abs( value );
				if( value == 0.0f )
					value = .01f;
				length = value;

				halfOfLength = length * .5f;

				NeedUpdateCachedVolumeAndBodyMass();
				base.Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Radius of the capsule.
		/// </summary>
		[RefreshProperties( RefreshProperties.Repaint )]
		[Category( "Capsule" )]
		[DefaultValue( 1.0f )]
		public float Radius
		{
			get { return radius; }
			set
			{
				value = Math.Abs( value );
				if( value == 0.0f )
					value = .01f;
				radius = value;

				NeedUpdateCachedVolumeAndBodyMass();
				base.Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Returns string representation of this object.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this instance.</returns>
		public override string ToString()
		{
			return "Capsule";
		}

		protected internal override void OnDebugRender( DebugGeometry debugGeometry, ref Mat4 bodyTransform,
			bool simpleGeometry )
		{
			// Builds the world transform from the body's pose and the shape's local position and
			// rotation, not from the bodyTransform argument.
			Vec3 pos = Body.Position + Body.Rotation * Position;
			Quat rot = Body.Rotation * Rotation;
			Mat4 mat = new Mat4( rot.ToMat3(), pos );

			float a;

			// A 22.5 degree step gives 16 segments per circle; the loop bound 2π minus half a step
			// keeps the count at 16 despite float accumulation.
			float stepAngle = ( 360.0f / 16.0f ).InRadians();

			for( a = 0; a < MathFunctions.PI * 2.0f - stepAngle * .5f; a += stepAngle )
			{
				float s = MathFunctions.Sin16( a );
				float c = MathFunctions.Cos16( a );

				debugGeometry.AddLine( mat * new Vec3( c * radius, s * radius, halfOfLength ),
					mat * new Vec3( c * radius, s * radius, -halfOfLength ) );
			}

			// i = 0 draws the +Z end and i = 1 the -Z end; the added π makes the -Z arcs bulge
			// toward -Z.
			for( int i = 0; i < 2; i++ )
			{
				for( a = 0; a < MathFunctions.PI * 2.0f - stepAngle * .5f; a += stepAngle )
				{
					float aa = a + ( i != 0 ? MathFunctions.PI : 0.0f );

					float s0 = MathFunctions.Sin16( aa );
					float c0 = MathFunctions.Cos16( aa );
					float s1 = MathFunctions.Sin16( aa + stepAngle );
					float c1 = MathFunctions.Cos16( aa + stepAngle );

					Mat4 m = mat * Mat4.FromTranslate( new Vec3( 0, 0,
						halfOfLength * ( i != 0 ? -1.0f : 1.0f ) ) );

					debugGeometry.AddLine( m * ( new Vec3( c0, s0, 0 ) * radius ),
						m * ( new Vec3( c1, s1, 0 ) * radius ) );

					// Only the first 8 of 16 steps draw arcs, tracing half circles in the YZ and
					// XZ planes that form each hemispherical cap.
					if( a < MathFunctions.PI - stepAngle * .5f )
					{
						//hemisphere
						debugGeometry.AddLine( m * ( new Vec3( 0, c0, s0 ) * radius ),
							m * ( new Vec3( 0, c1, s1 ) * radius ) );
						debugGeometry.AddLine( m * ( new Vec3( c0, 0, s0 ) * radius ),
							m * ( new Vec3( c1, 0, s1 ) * radius ) );
					}
				}
			}
		}

		/// <summary>
		/// Beyond either end, the point is tested against the sphere at that end's centre; between
		/// the ends, only its XY distance from the axis counts. With halfOfLength 0.5 and radius 1,
		/// the point (0,0,1.2) is 0.7 from (0,0,0.5), so it is inside.
		/// </summary>
		protected internal override bool OnIsContainsPoint( ref Vec3 localPosition )
		{
			if( localPosition.Z < -halfOfLength )
			{
				Vec3 pos = localPosition + new Vec3( 0, 0, halfOfLength );
				return pos.LengthSqr() < radius * radius;
			}

			if( localPosition.Z > halfOfLength )
				return ( localPosition - new Vec3( 0, 0, halfOfLength ) ).LengthSqr() <
					radius * radius;

			return localPosition.ToVec2().LengthSqr() < radius * radius;
		}

		/// <summary>
		/// Returns the distance from the point to the surface using the same three regions as
		/// containment, clamped to 0 for points inside.
		/// </summary>
		protected internal override float OnGetPointDistance( ref Vec3 localPosition )
		{
			float value;
			if( localPosition.Z < -halfOfLength )
			{
				Vec3 pos = localPosition + new Vec3( 0, 0, halfOfLength );
				value = pos.LengthFast() - radius;
			}
			else if( localPosition.Z > halfOfLength )
				value = ( localPosition - new Vec3( 0, 0, halfOfLength ) ).LengthFast() -
					radius;
			else
				value = localPosition.ToVec2().Length() - radius;

			if( value < 0.0f )
				value = 0.0f;

			return value;
		}

		/// <summary>
		/// Gets the bounding box of the shape in the specified world transform.
		/// </summary>
		/// <param name="bounds">The computed bounds in global space.</param>
		public override void GetGlobalBounds( out Bounds bounds )
		{
			// Bounds are the union of the axis-aligned boxes around the two end spheres. With
			// identity rotation, origin 0, radius 1 and halfOfLength 0.5, the result is
			// (-1,-1,-1.5) to (1,1,1.5).
			Vec3 origin = Body.position;
			Quat rotation = Body.rotation;

			if( !IsIdentityTransform )
			{
				Vec3 pos;
				Quat rot;

				// The shape's local offset is rotated by the body rotation before it is added to
				// the body position.
				Quat.Multiply( ref Body.rotation, ref localPosition, out pos );
				origin.X += pos.X;
				origin.Y += pos.Y;
				origin.Z += pos.Z;

				Quat.Multiply( ref rotation, ref this.rotation, out rot );
				rotation = rot;
			}

			Vec3 vv;
			Vec3 v = new Vec3( 0, 0, halfOfLength );
			Quat.Multiply( ref rotation, ref v, out vv );

			float x = origin.X - vv.X;
			float y = origin.Y - vv.Y;
			float z = origin.Z - vv.Z;
			Bounds b1 = new Bounds( new Vec3( x - radius, y - radius, z - radius ),
				new Vec3( x + radius, y + radius, z + radius ) );

			x = origin.X + vv.X;
			y = origin.Y + vv.Y;
			z = origin.Z + vv.Z;
			Bounds b2 = new Bounds( new Vec3( x - radius, y - radius, z - radius ),
				new Vec3( x + radius, y + radius, z + radius ) );

			bounds = b1;
			bounds.Add( ref b2 );
		}

		/// <summary>
		/// Copies data to the specified shape from this.
		/// </summary>
		/// <param name="source">Destination shape to copy data.</param>
		protected internal override void OnCopyDataFrom( Shape source )
		{
			base.OnCopyDataFrom( source );

			CapsuleShape s = (CapsuleShape)source;
			// Assigning through the setters runs their validation and recreates the body once per
			// assignment.
			Radius = s.radius;
			Length = s.length;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// If an attribute is missing, the current value is kept.
			if( block.IsAttributeExist( "radius" ) )
				Radius = float.Parse( block.GetAttribute( "radius" ) );

			if( block.IsAttributeExist( "length" ) )
				Length = float.Parse( block.GetAttribute( "length" ) );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			// Only non-default values are written, so loading a block without the attribute gives
			// 1 again.
			if( Radius != 1 )
				block.SetAttribute( "radius", Radius.ToString() );
			if( Length != 1 )
				block.SetAttribute( "length", Length.ToString() );
		}

		/// <summary>
		/// For radius 1 and length 1 this gives π + 4π/3, about 7.33.
		/// </summary>
		protected internal override float OnCalculateVolume()
		{
			//sphere part + cylinder part
			return MathFunctions.PI * Radius * Radius * Length + MathFunctions.PI * Radius *
				Radius * Radius * 4.0f / 3.0f;
		}
	}
}
