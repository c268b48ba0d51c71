// Stand-in for the engine's debug geometry: there is no 3D renderer here, so lines and shapes
// handed to it are not drawn.
using Engine.MathEx;

namespace Engine.Utils
{
	public class DebugGeometry
	{
		public ColorValue Color { get; set; }

		public void AddLine( Vec3 start, Vec3 end )
		{
		}

		public void AddSphere( Sphere sphere )
		{
		}

		public void AddBounds( Bounds bounds )
		{
		}

		public void AddVertexIndexBuffer( Vec3[] vertices, int[] indices, Mat4 transform, bool wireframe, bool depthTest )
		{
		}
	}
}
