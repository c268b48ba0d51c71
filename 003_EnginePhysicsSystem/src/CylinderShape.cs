/*
 * Implements a cylinder collision shape along local Z, with a Length and a Radius. Each setter
 * normalises its value, marks the cached volume and body mass for update, and recreates the body
 * in the world. Debug drawing, global bounds and volume read these values. Load, save and copy
 * pass through the same setters. Point containment and point distance only report through
 * Log.Fatal.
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
	/// Shape - Cylinder.
	/// </summary>
	public sealed class CylinderShape : Shape
	{
		float length = 1;
		float radius = 1;

		internal CylinderShape( Body body )
			: base( Type.Cylinder, body )
		{
		}

		/// <summary>
		/// Length of the cylinder.
		/// </summary>
		[RefreshProperties( RefreshProperties.Repaint )]
		[DefaultValue( 1.0f )]
		[Category( "Cylinder" )]
		public float Length
		{
			get { return length; }
			set
			{
				// Negative values are made positive and zero becomes 0.01, so the cylinder never
				// degenerates.
				value = Math.Abs( value );
				if( value == 0.0f )
					value = .01f;
				length = value;

				NeedUpdateCachedVolumeAndBodyMass();
				base.Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Radius of the cylinder.
		/// </summary>
		[RefreshProperties( RefreshProperties.Repaint )]
		[DefaultValue( 1.0f )]
		[Category( "Cylinder" )]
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
			return "Cylinder";
		}

		protected internal override void OnDebugRender( DebugGeometry debugGeometry, ref Mat4 bodyTransform,
			bool simpleGeometry )
		{
			// The shape's own transform is multiplied in only when it differs from identity.
			Mat4 transform = bodyTransform;
			if( !IsIdentityTransform )
				transform *= GetTransform();

			// Simple geometry uses 90 degree steps, drawing 4 side lines and square end rings;
			// otherwise 16 steps are used.
			float stepAngle = simpleGeometry ? 90.0f.InRadians() : ( 360.0f / 16.0f ).InRadians();

			float a;

			for( a = 0; a < MathFunctions.PI * 2.0f - stepAngle * .5f; a += stepAngle )
			{
				float s = MathFunctions.Sin16( a );
				float c = MathFunctions.Cos16( a );

				debugGeometry.AddLine( transform * new Vec3( c * Radius, s * Radius, Length *
					.5f ), transform * new Vec3( c * Radius, s * Radius, -Length * .5f ) );
			}

			for( int i = 0; i < 2; i++ )
			{
				for( a = 0; a < MathFunctions.PI * 2.0f - stepAngle * .5f; a += stepAngle )
				{
					// Each ring is a full circle, so the π offset for the second end only changes
					// where its segments start.
					float aa = a + ( i != 0 ? MathFunctions.PI : 0.0f );

					float s0 = MathFunctions.Sin16( aa );
					float c0 = MathFunctions.Cos16( aa );
					float s1 = MathFunctions.Sin16( aa + stepAngle );
					float c1 = MathFunctions.Cos16( aa + stepAngle );

					Mat4 m = transform * Mat4.FromTranslate( new Vec3( 0, 0, Length * .5f * ( i != 0 ?
						-1.0f : 1.0f ) ) );
					debugGeometry.AddLine( m * ( new Vec3( c0, s0, 0 ) * Radius ),
						m * ( new Vec3( c1, s1, 0 ) * Radius ) );
				}
			}
		}

		protected internal override bool OnIsContainsPoint( ref Vec3 localPosition )
		{
			Log.Fatal( "CylinderShape.IsContainsPoint() not implemented." );
			return false;
		}

		protected internal override float OnGetPointDistance( ref Vec3 localPosition )
		{
			Log.Fatal( "CylinderShape.GetPointDistance() not implemented." );
			return 10000.0f;
		}

		/// <summary>
		/// Gets the bounding box of the shape in the specified world transform.
		/// </summary>
		/// <param name="bounds">The computed bounds in global space.</param>
		public override void GetGlobalBounds( out Bounds bounds )
		{
			//transform
			Vec3 origin = Body.position;
			Quat rotation = Body.rotation;

			if( !IsIdentityTransform )
			{
				Vec3 pos;
				Quat rot;

				Quat.Multiply( ref Body.rotation, ref localPosition, out pos );
				origin.X += pos.X;
				origin.Y += pos.Y;
				origin.Z += pos.Z;

				Quat.Multiply( ref rotation, ref this.rotation, out rot );
				rotation = rot;
			}

			Mat3 rotationMatrix;
			rotation.ToMat3( out rotationMatrix );

			// Local extents are ±radius in X and Y and ±length/2 in Z. Wrapping them in an
			// oriented Box and converting with ToBounds yields axis-aligned bounds around the
			// rotated cylinder.
			Bounds bound = new Bounds( new Vec3( -radius, -radius, -length * .5f ), new Vec3(
				radius, radius, length * .5f ) );

			Box box = new Box( ref bound, ref origin, ref rotationMatrix );
			bounds = box.ToBounds();
		}

		/// <summary>
		/// Copies data to the specified shape from this.
		/// </summary>
		/// <param name="source">Destination shape to copy data.</param>
		protected internal override void OnCopyDataFrom( Shape source )
		{
			base.OnCopyDataFrom( source );

			CylinderShape s = (CylinderShape)source;
			// Goes through the setters, so each assignment triggers a recreate in the world.
			Radius = s.radius;
			Length = s.length;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			if( block.IsAttributeExist( "radius" ) )
				Radius = float.Parse( block.GetAttribute( "radius" ) );

			if( block.IsAttributeExist( "length" ) )
				Length = float.Parse( block.GetAttribute( "length" ) );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			// Attributes equal to the default of 1 are omitted.
			if( Radius != 1 )
				block.SetAttribute( "radius", Radius.ToString() );
			if( Length != 1 )
				block.SetAttribute( "length", Length.ToString() );
		}

		protected internal override float OnCalculateVolume()
		{
			return MathFunctions.PI * Radius * Radius * Length;
		}
	}
}
