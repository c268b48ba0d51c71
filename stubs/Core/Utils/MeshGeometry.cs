// Stand-in for the engine's mesh geometry source and its triangle helper. There are no mesh
// files here, so no mesh geometry is found.
using System.Collections.Generic;
using Engine.MathEx;

namespace Engine.Utils
{
	public class MeshGeometryReceiver
	{
		static readonly MeshGeometryReceiver instance = new MeshGeometryReceiver();

		public static MeshGeometryReceiver Instance
		{
			get { return instance; }
		}

		public bool GetData( string meshName, ref List<Vec3> vertices, ref List<int> indices, bool mergeVertices )
		{
			return false;
		}
	}

	public static class MathUtils
	{
		/// <summary>Removes the triangles whose corners don't span an area.</summary>
		public static void RemoveDegenerateTriangles( List<Vec3> vertices, List<int> indices )
		{
			for( int n = indices.Count - 3; n >= 0; n -= 3 )
			{
				Vec3 a = vertices[ indices[ n ] ];
				Vec3 b = vertices[ indices[ n + 1 ] ];
				Vec3 c = vertices[ indices[ n + 2 ] ];
				if( Vec3.Cross( b - a, c - a ).LengthSqr() == 0 )
					indices.RemoveRange( n, 3 );
			}
		}
	}
}
