/*
 * Box collision shape of a body, sized along its local axes. Each size change goes through
 * Dimensions, which marks cached volume and mass stale and recreates the body in the physics
 * world. The containment and distance tests work in shape-local coordinates. Bounds apply the body
 * and local transforms, and dimensions are written only when they are not the default.
 */
using System;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines a box shape of rigid body.
	/// </summary>
	public sealed class BoxShape : Shape
	{
		/// <summary>
		/// Unit cube by default. OnSave skips the attribute while it holds.
		/// </summary>
		Vec3 dimensions = new Vec3( 1, 1, 1 );

		internal BoxShape( Body body )
			: base( Type.Box, body )
		{
		}

		/// <summary>
		/// Gets or sets the sizes of the box along its axes.
		/// </summary>
		[Category( "Box" )]
		[DefaultValue( typeof( Vec3 ), "1 1 1" )]
		public Vec3 Dimensions
		{
			get { return dimensions; }
			set
			{
				// Negative sizes become positive and a zero axis becomes 0.01, for example (-2, 0,
				// 3) becomes (2, 0.01, 3).
				value = new Vec3( Math.Abs( value.X ), Math.Abs( value.Y ), Math.Abs( value.Z ) );
				for( int n = 0; n < 3; n++ )
					if( value[ n ] == 0.0f )
						value[ n ] = .01f;
				dimensions = value;

				NeedUpdateCachedVolumeAndBodyMass();
				Body._ReCreateInWorldInternal();
			}
		}

		public override string ToString()
		{
			return "Box";
		}

		protected internal override void OnDebugRender( DebugGeometry debugGeometry, ref Mat4 bodyTransform,
			bool simpleGeometry )
		{
			Mat4 m = bodyTransform;
			if( !IsIdentityTransform )
				m *= GetTransform();

			Vec3 h = dimensions * .5f;
			Vec3[] corners = new Vec3[ 8 ];
			// Bits of n pick the sign per axis: bit 1 gives +X, bit 2 gives +Y, bit 4 gives +Z, so
			// n = 5 gives (+h.X, -h.Y, +h.Z).
			for( int n = 0; n < 8; n++ )
				corners[ n ] = m * new Vec3( ( n & 1 ) != 0 ? h.X : -h.X, ( n & 2 ) != 0 ? h.Y : -h.Y,
					( n & 4 ) != 0 ? h.Z : -h.Z );
			// An edge joins corners that differ in one bit. It is drawn only from the corner with
			// that bit clear, giving 12 lines, not 24.
			for( int n = 0; n < 8; n++ )
				for( int bit = 1; bit < 8; bit <<= 1 )
					if( ( n & bit ) == 0 )
						debugGeometry.AddLine( corners[ n ], corners[ n | bit ] );
		}

		protected internal override bool OnIsContainsPoint( ref Vec3 localPosition )
		{
			Vec3 h = dimensions * .5f;
			// Strict comparisons: a point on a face is not contained.
			return Math.Abs( localPosition.X ) < h.X && Math.Abs( localPosition.Y ) < h.Y &&
				Math.Abs( localPosition.Z ) < h.Z;
		}

		protected internal override float OnGetPointDistance( ref Vec3 localPosition )
		{
			Vec3 h = dimensions * .5f;
			// Per-axis excess beyond the half size, clamped to 0, so inside points give 0. For
			// half size (1,1,1) and point (3,1,0) the excess is (2,0,0) and the distance is 2.
			Vec3 outside = new Vec3( Math.Max( Math.Abs( localPosition.X ) - h.X, 0 ),
				Math.Max( Math.Abs( localPosition.Y ) - h.Y, 0 ), Math.Max( Math.Abs( localPosition.Z ) - h.Z, 0 ) );
			return outside.Length();
		}

		public override void GetGlobalBounds( out Bounds bounds )
		{
			Vec3 position = Body.position;
			Quat rotation = Body.rotation;
			if( !IsIdentityTransform )
			{
				Vec3 offset;
				// The shape's local offset is rotated by the body's rotation before it is added to
				// the body's position.
				Quat.Multiply( ref Body.rotation, ref localPosition, out offset );
				position += offset;
				Quat.Multiply( ref Body.rotation, ref this.rotation, out rotation );
			}

			Mat3 mat3;
			rotation.ToMat3( out mat3 );
			Vec3 h = dimensions * .5f;
			Bounds local = new Bounds( -h, h );
			// The oriented box is turned into axis-aligned bounds that enclose it.
			bounds = new Box( ref local, ref position, ref mat3 ).ToBounds();
		}

		protected internal override void OnCopyDataFrom( Shape source )
		{
			base.OnCopyDataFrom( source );
			// Assigned through the setter so mass and the body are refreshed.
			Dimensions = ( (BoxShape)source ).dimensions;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			if( block.IsAttributeExist( "dimensions" ) )
				Dimensions = Vec3.Parse( block.GetAttribute( "dimensions" ) );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			if( dimensions != new Vec3( 1, 1, 1 ) )
				block.SetAttribute( "dimensions", dimensions.ToString() );
		}

		protected internal override float OnCalculateVolume()
		{
			// For example 2 × 3 × 4 gives 24.
			return dimensions.X * dimensions.Y * dimensions.Z;
		}
	}
}
