/*
 * A shape whose geometry is a named mesh obtained from `PhysicsWorld` with a scale and a concave
 * or convex type. The geometry is fetched lazily, cached, and released back to the world on
 * dispose or when name, scale or type changes. Each such change also flags volume and mass for
 * recalculation and rebuilds the owning body in the world. Data access, bounds, debug drawing and
 * volume calculation all read the cached geometry.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Engine.Utils;
using Engine.MathEx;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// A triangle mesh shape.
	/// </summary>
	public sealed class MeshShape : Shape
	{
		public enum MeshTypes
		{
			/// <summary>
			/// A concave mesh.
			/// </summary>
			TriangleMesh,
			/// <summary>
			/// A convex mesh.
			/// </summary>
			ConvexMesh,
		}

		MeshTypes meshType = MeshTypes.TriangleMesh;
		string meshName = "";
		Vec3 meshScale = new Vec3( 1, 1, 1 );

		/// <summary>
		/// Null until `_GetMeshGeometry` first succeeds. It is released through
		/// `_ReleaseMeshGeometry` by `DestroyCachedGeometry`.
		/// </summary>
		PhysicsWorld._MeshGeometry cachedGeometry;

		/////////////////////////////////////////

		internal MeshShape( Body parentBody )
			: base( Type.Mesh, parentBody )
		{
		}

		internal override void OnDispose()
		{
			DestroyCachedGeometry();
			base.OnDispose();
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PhysicsWorld._MeshGeometry _GetMeshGeometry()
		{
			// If the world returns null, nothing is cached and the next call asks again.
			if( cachedGeometry == null )
				cachedGeometry = PhysicsWorld.Instance._GetMeshGeometry( MeshName, MeshScale, MeshType );
			return cachedGeometry;
		}

		/// <summary>
		/// Gets or sets the mesh name.
		/// </summary>
		[Editor( typeof( EditorMeshUITypeEditor ), typeof( UITypeEditor ) )]
		[Category( "Mesh" )]
		[RefreshProperties( RefreshProperties.Repaint )]
		public string MeshName
		{
			get { return meshName; }
			set
			{
				// The equality check avoids a rebuild on unchanged names. The cache is released
				// before the body is recreated, so the next access fetches geometry for the new
				// name.
				if( meshName == value )
					return;
				meshName = value;

				DestroyCachedGeometry();
				NeedUpdateCachedVolumeAndBodyMass();
				Body._ReCreateInWorldInternal();
			}
		}

		[DefaultValue( typeof( Vec3 ), "1 1 1" )]
		[Category( "Mesh" )]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Vec3 MeshScale
		{
			get { return meshScale; }
			set
			{
				if( meshScale == value )
					return;
				meshScale = value;

				DestroyCachedGeometry();
				NeedUpdateCachedVolumeAndBodyMass();
				Body._ReCreateInWorldInternal();
			}
		}

		[DefaultValue( MeshTypes.TriangleMesh )]
		[Category( "Mesh" )]
		[RefreshProperties( RefreshProperties.Repaint )]
		public MeshTypes MeshType
		{
			get { return meshType; }
			set
			{
				if( meshType == value )
					return;
				meshType = value;

				DestroyCachedGeometry();
				NeedUpdateCachedVolumeAndBodyMass();
				Body._ReCreateInWorldInternal();
			}
		}

		public override string ToString()
		{
			return "Mesh";
		}

		/// <summary>
		/// Clearing the field after release makes the next access fetch new geometry.
		/// </summary>
		private void DestroyCachedGeometry()
		{
			if( cachedGeometry != null )
			{
				PhysicsWorld.Instance._ReleaseMeshGeometry( cachedGeometry );
				cachedGeometry = null;
			}
		}

		/// <summary>
		/// Gets the vertices and indices of the mesh shape.
		/// </summary>
		public bool GetData( out Vec3[] vertices, out int[] indices )
		{
			// Returns the geometry's arrays themselves. When no geometry is available, both
			// outputs are null and the result is false.
			PhysicsWorld._MeshGeometry geometry = _GetMeshGeometry();
			if( geometry != null )
			{
				vertices = geometry.Vertices;
				indices = geometry.Indices;
				return true;
			}

			vertices = null;
			indices = null;
			return false;
		}

		/// <summary>
		/// Get local bounds of the mesh.
		/// </summary>
		public bool GetDataBounds( out Bounds bounds )
		{
			PhysicsWorld._MeshGeometry geometry = _GetMeshGeometry();
			if( geometry != null )
			{
				bounds = geometry.Bounds;
				return true;
			}
			bounds = Bounds.Zero;
			return false;
		}

		protected internal override void OnDebugRender( DebugGeometry debugGeometry, ref Mat4 bodyTransform, bool simpleGeometry )
		{
			// The shape's local transform is applied after the body transform, unless it is the
			// identity.
			Mat4 transform = bodyTransform;
			if( !IsIdentityTransform )
				transform *= GetTransform();

			Vec3[] vertices;
			int[] indices;
			if( GetData( out vertices, out indices ) )
				debugGeometry.AddVertexIndexBuffer( vertices, indices, transform, true, false );
		}

		protected internal override bool OnIsContainsPoint( ref Vec3 localPosition )
		{
			// Point containment is not available for meshes: the method logs and always answers
			// false.
			Log.Info( "MeshShape.IsContainsPoint() is not supported." );
			return false;
		}

		protected internal override float OnGetPointDistance( ref Vec3 localPosition )
		{
			Log.Info( "MeshShape.GetPointDistance() is not supported." );
			// Distance is not available: the method logs and returns the fixed value 10000.
			return 10000.0f;
		}

		/// <summary>
		/// The shape's local offset is rotated by the body rotation and added to the body position,
		/// and the two rotations are combined. Without geometry, a cube from -0.1 to 0.1 stands in
		/// for the local bounds. The oriented box is then converted to axis-aligned bounds.
		/// </summary>
		public override void GetGlobalBounds( out Bounds bounds )
		{
			//transform position and rotation
			Vec3 position = Body.Position;
			Quat rotation = Body.Rotation;
			if( !IsIdentityTransform )
			{
				//transform position
				Vec3 rotationMultiplyPosition;
				Quat.Multiply( ref rotation, ref localPosition, out rotationMultiplyPosition );
				position.X += rotationMultiplyPosition.X;
				position.Y += rotationMultiplyPosition.Y;
				position.Z += rotationMultiplyPosition.Z;

				//transform rotation
				Quat resultRotation;
				Quat.Multiply( ref rotation, ref this.rotation, out resultRotation );
				rotation = resultRotation;
			}

			Mat3 mat3;
			rotation.ToMat3( out mat3 );

			Bounds localBounds;
			if( !GetDataBounds( out localBounds ) )
				localBounds = new Bounds( new Vec3( -.1f, -.1f, -.1f ), new Vec3( .1f, .1f, .1f ) );

			Box box = new Box( ref localBounds, ref position, ref mat3 );
			bounds = box.ToBounds();
		}

		protected internal override void OnCopyDataFrom( Shape source )
		{
			base.OnCopyDataFrom( source );

			MeshShape meshShape = (MeshShape)source;

			//general
			meshScale = meshShape.meshScale;
			meshType = meshShape.meshType;

			MeshName = meshShape.meshName;
		}

		protected internal override bool OnLoad( TextBlock block, string modelFileName )
		{
			if( !base.OnLoad( block, modelFileName ) )
				return false;

			// Scale and type are applied before the name. `meshName` is read whether or not the
			// attribute exists, and an unknown type string makes `Enum.Parse` throw.
			if( block.IsAttributeExist( "meshScale" ) )
				MeshScale = Vec3.Parse( block.GetAttribute( "meshScale" ) );
			if( block.IsAttributeExist( "meshType" ) )
				MeshType = (MeshTypes)Enum.Parse( typeof( MeshTypes ), block.GetAttribute( "meshType" ) );

			MeshName = block.GetAttribute( "meshName" );

			return true;
		}

		protected internal override void OnSave( TextBlock block )
		{
			base.OnSave( block );

			// The name is always written. Scale (1, 1, 1) and type `TriangleMesh` are omitted.
			block.SetAttribute( "meshName", MeshName.ToString() );

			if( MeshScale != new Vec3( 1, 1, 1 ) )
				block.SetAttribute( "meshScale", MeshScale.ToString() );
			if( MeshType != MeshTypes.TriangleMesh )
				block.SetAttribute( "meshType", MeshType.ToString() );
		}

		protected internal override float OnCalculateVolume()
		{
			// For a convex mesh, the volume is the sum of pyramids joining each triangle to the
			// vertex average. Each triangle's area comes from Heron's formula and its height from
			// the distance of the centre to the triangle's plane. Example: sides 3, 4 and 5 give p
			// = 6 and area = sqrt(6·3·2·1) = 6; with a height of 2 the pyramid adds 6·2/3 = 4.
			if( MeshType == MeshTypes.ConvexMesh )
			{
				Vec3[] vertices;
				int[] indices;
				if( !GetData( out vertices, out indices ) )
					return 0;

				//get center
				Vec3 center = Vec3.Zero;
				foreach( Vec3 p in vertices )
					center += p;
				center /= (float)vertices.Length;

				float sum = 0.0f;
				for( int n = 0; n < indices.Length / 3; n++ )
				{
					int index1 = indices[ n * 3 ];
					int index2 = indices[ n * 3 + 1 ];
					int index3 = indices[ n * 3 + 2 ];

					Vec3 p1 = vertices[ index1 ];
					Vec3 p2 = vertices[ index2 ];
					Vec3 p3 = vertices[ index3 ];

					Plane plane = Plane.FromPoints( p1, p2, p3 );

					float length1 = ( p2 - p1 ).Length();
					float length2 = ( p3 - p2 ).Length();
					float length3 = ( p1 - p3 ).Length();
					float p = ( length1 + length2 + length3 ) * .5f;
					float area = MathFunctions.Sqrt( p * ( p - length1 ) * ( p - length2 ) * ( p - length3 ) );

					float height = Math.Abs( plane.GetDistance( center ) );
					float volume = ( 1.0f / 3.0f ) * area * height;

					sum += volume;
				}

				return sum;
			}
			else
			{
				//get bounds
				Bounds bounds;
				{
					// For a concave mesh, the bounding-box volume is used: a size of 2×3×4 gives
					// 24. Without geometry the volume is 0.
					if( !GetDataBounds( out bounds ) )
						return 0;

					Vec3 bs = bounds.GetSize();
					return bs.X * bs.Y * bs.Z;
				}
			}
		}
	}
}
