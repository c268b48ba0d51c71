/*
 * Describes a terrain-like collision shape as a grid of 16-bit height samples with per-sample hole
 * flags, stored row by row, and builds a triangle mesh from that grid on demand. SamplesScale sets
 * the grid spacing and the vertical range. Changing the scale, count or samples drops both cached
 * meshes and asks the body to recreate itself in the world, while changing Thickness only triggers
 * the recreate. GetVerticesAndIndices builds and caches one mesh with hole cells left out and one
 * with them kept, and debug rendering uses the first. Point queries, loading and saving only log
 * that they are unsupported, and the volume is reported as zero.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using Engine.MathEx;
using Engine.Utils;

#endregion Using Directives

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// HeightField shape.
	/// </summary>
	public sealed class HeightFieldShape : Shape
	{
		Vec3 samplesScale = new Vec3( 1, 1, 1 );
		Vec2i sampleCount;

		/// <summary>
		/// Row-major grid: sample (x, y) sits at index y * SampleCount.X + x, so the array needs
		/// SampleCount.X * SampleCount.Y entries.
		/// </summary>
		Sample[] samples;

		float thickness;

		/// <summary>
		/// Packed into three bytes, with the height in bytes 0–1 and the hole flag in byte 2.
		/// </summary>
		[StructLayout( LayoutKind.Explicit, Size = 3 )]
		public struct Sample
		{
			[FieldOffset( 0 )]
			ushort height;
			[FieldOffset( 2 )]
			bool hole;

			/// <summary>
			/// Raw height from 0 to 65535; the mesh maps it linearly onto 0 to SamplesScale.Z.
			/// </summary>
			public ushort Height
			{
				get { return height; }
				set { height = value; }
			}

			/// <summary>
			/// A hole on sample (x, y) removes the cell whose lower corner is that sample, but only
			/// from the mesh built without hole triangles.
			/// </summary>
			public bool Hole
			{
				get { return hole; }
				set { hole = value; }
			}
		}

		internal HeightFieldShape( Body body )
			: base( Type.HeightField, body )
		{
		}

		public Vec3 SamplesScale
		{
			get { return samplesScale; }
			set
			{
				samplesScale = value;
				bodyVertices = null;
				bodyIndices = null;
				bodyHoleVertices = null;
				bodyHoleIndices = null;
				Body._ReCreateInWorldInternal();
			}
		}

		public Vec2i SampleCount
		{
			get { return sampleCount; }
			set
			{
				sampleCount = value;
				bodyVertices = null;
				bodyIndices = null;
				bodyHoleVertices = null;
				bodyHoleIndices = null;
				Body._ReCreateInWorldInternal();
			}
		}

		public Sample[] Samples
		{
			get { return samples; }
			set
			{
				samples = value;
				bodyVertices = null;
				bodyIndices = null;
				bodyHoleVertices = null;
				bodyHoleIndices = null;
				Body._ReCreateInWorldInternal();
			}
		}

		public float Thickness
		{
			get { return thickness; }
			set
			{
				// The mesh does not depend on thickness, so the cached arrays are kept and only
				// the body is recreated.
				thickness = value;
				Body._ReCreateInWorldInternal();
			}
		}

		public override string ToString()
		{
			return @"HeightField";
		}

		/// <summary>
		/// Cached meshes, one pair per value of addHoleTriangles; null means that variant has not
		/// been built yet.
		/// </summary>
		Vec3[] bodyVertices;
		int[] bodyIndices;
		Vec3[] bodyHoleVertices;
		int[] bodyHoleIndices;
		public void GetVerticesAndIndices( bool addHoleTriangles, out Vec3[] vertices, out int[] indices )
		{
			// Callers receive the cached arrays themselves, not copies.
			if( addHoleTriangles )
			{
				vertices = bodyHoleVertices;
				indices = bodyHoleIndices;
			}
			else
			{
				vertices = bodyVertices;
				indices = bodyIndices;
			}
			if( vertices == null )
			{
				// The first pass sizes the index array at six indices per kept cell. For example,
				// 3 x 2 samples give 2 cells, so 12 indices and 6 vertices; a count of 1 on either
				// axis gives no indices.
				int triangleCount = 0;
				for( int y = 0; y < sampleCount.Y - 1; y++ )
				{
					for( int x = 0; x < sampleCount.X - 1; x++ )
					{
						if( addHoleTriangles || !samples[ y * sampleCount.X + x ].Hole )
							triangleCount += 6;
					}
				}

				// Every sample gets a vertex, including samples under holes, so indices can
				// address the grid directly.
				vertices = new Vec3[ sampleCount.X * sampleCount.Y ];
				indices = new int[ triangleCount ];

				int vertexIndex = 0;
				int indexIndex = 0;

				for( int y = 0; y < sampleCount.Y; y++ )
				{
					for( int x = 0; x < sampleCount.X; x++ )
					{
						Sample sample = samples[ y * sampleCount.X + x ];
						// Example: a height of 32768 with SamplesScale.Z 10 gives about 5.0.
						float height = (float)sample.Height * samplesScale.Z * ( 1.0f / 65535.0f );

						// X and Y are the grid coordinates times the scale, so the mesh starts at
						// the shape's local origin.
						Vec2 pos = new Vec2( (float)x, (float)y ) * samplesScale.ToVec2();

						vertices[ vertexIndex ] = new Vec3( pos.X, pos.Y, height );
						vertexIndex++;
					}
				}

				for( int y = 0; y < sampleCount.Y - 1; y++ )
				{
					for( int x = 0; x < sampleCount.X - 1; x++ )
					{
						// Each cell becomes two triangles that share the diagonal from (x, y) to
						// (x + 1, y + 1). This hole test must match the counting pass, or the
						// asserts below fail.
						if( addHoleTriangles || !samples[ y * sampleCount.X + x ].Hole )
						{
							//triangle
							indices[ indexIndex ] = y * sampleCount.X + x;
							indexIndex++;
							indices[ indexIndex ] = ( y + 1 ) * sampleCount.X + x + 1;
							indexIndex++;
							indices[ indexIndex ] = ( y + 1 ) * sampleCount.X + x;
							indexIndex++;

							//triangle2
							indices[ indexIndex ] = y * sampleCount.X + x;
							indexIndex++;
							indices[ indexIndex ] = y * sampleCount.X + x + 1;
							indexIndex++;
							indices[ indexIndex ] = ( y + 1 ) * sampleCount.X + x + 1;
							indexIndex++;
						}
					}
				}

				// Both passes must agree with the precomputed sizes.
				Trace.Assert( vertices.Length == vertexIndex );
				Trace.Assert( indices.Length == indexIndex );

				if( addHoleTriangles )
				{
					bodyHoleVertices = vertices;
					bodyHoleIndices = indices;
				}
				else
				{
					bodyVertices = vertices;
					bodyIndices = indices;
				}
			}
		}

		protected internal override void OnDebugRender( DebugGeometry debugGeometry, ref Mat4 bodyTransform, bool simpleGeometry )
		{
			Vec3[] vertices;
			int[] indices;
			GetVerticesAndIndices( false, out vertices, out indices );

			// Combine the body transform with the shape's local transform when that transform is
			// not identity.
			Mat4 t = bodyTransform;
			if( !IsIdentityTransform )
				t *= GetTransform();
			debugGeometry.AddVertexIndexBuffer( vertices, indices, t, true, false );
		}

		protected internal override bool OnIsContainsPoint( ref Vec3 localPosition )
		{
			Log.Fatal( "HeightFieldShape.IsContainsPoint() is not supported." );
			return false;
		}

		protected internal override float OnGetPointDistance( ref Vec3 localPosition )
		{
			Log.Fatal( "HeightFieldShape.GetPointDistance() is not supported." );
			return 0.0f;
		}

		public override void GetGlobalBounds( out Bounds bounds )
		{
			// Build the world pose: the shape's local position is rotated by the body rotation
			// before it is added, and the rotations are multiplied with the body first.
			Vec3 position = Body.Position;
			Quat rotation = Body.Rotation;

			if( !IsIdentityTransform )
			{
				Vec3 localTransformPosition = Position;
				Quat localTransformRotation = Rotation;

				Vec3 offset;
				Quat.Multiply( ref rotation, ref localTransformPosition, out offset );
				position += offset;
				Quat q;
				Quat.Multiply( ref rotation, ref localTransformRotation, out q );
				rotation = q;
			}

			Mat3 mat;
			rotation.ToMat3( out mat );
			// The local box runs from the origin to scale times (X count, Y count, 1); a Z extent
			// of SamplesScale.Z covers the largest height, 65535.
			Bounds localBounds = new Bounds( Vec3.Zero, samplesScale * new Vec3( (float)sampleCount.X, (float)sampleCount.Y, 1.0f ) );
			Box box = new Box( ref localBounds, ref position, ref mat );
			// The rotated box is turned into axis-aligned world bounds.
			bounds = box.ToBounds();
		}

		protected internal override void OnCopyDataFrom( Shape source )
		{
			base.OnCopyDataFrom( source );

			// Each assignment goes through a property setter, so each one clears the caches and
			// recreates the body.
			SamplesScale = ( (HeightFieldShape)source ).SamplesScale;
			SampleCount = ( (HeightFieldShape)source ).SampleCount;

			Sample[] sourceSamples = ( (HeightFieldShape)source ).Samples;
			if( sourceSamples != null )
			{
				// Samples are copied element by element into a new array so the two shapes do not
				// share one array. Sample is a struct, so each assignment copies the values.
				Samples = new Sample[ sourceSamples.Length ];
				for( int n = 0; n < sourceSamples.Length; n++ )
					Samples[ n ] = sourceSamples[ n ];
			}
			else
				Samples = null;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// Reported as unsupported, yet true is still returned once the base load succeeds.
			Log.Fatal( "HeightFieldShape.Load() is not supported." );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			Log.Fatal( "HeightFieldShape.Save() is not supported." );
		}

		protected internal override float OnCalculateVolume()
		{
			// A height field is treated as having no volume.
			return 0;
		}
	}
}
