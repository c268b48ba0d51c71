// Stand-in for the engine's maths types: only the members the game's files call.
using System;

namespace Engine.MathEx
{
	/// <summary>An oriented box: a centre, half sizes along its own axes, and those axes.</summary>
	public struct Box
	{
		public Vec3 Center;
		public Vec3 Extents;
		public Mat3 Axis;

		/// <summary>The local bounds, rotated by axis and then moved by position.</summary>
		public Box( ref Bounds bounds, ref Vec3 position, ref Mat3 axis )
		{
			Center = position + axis * bounds.GetCenter();
			Extents = bounds.GetSize() * .5f;
			Axis = axis;
		}

		/// <summary>The axis-aligned bounds that enclose the box.</summary>
		public Bounds ToBounds()
		{
			Vec3 half = new Vec3(
				Math.Abs( Axis.Item0.X ) * Extents.X + Math.Abs( Axis.Item1.X ) * Extents.Y + Math.Abs( Axis.Item2.X ) * Extents.Z,
				Math.Abs( Axis.Item0.Y ) * Extents.X + Math.Abs( Axis.Item1.Y ) * Extents.Y + Math.Abs( Axis.Item2.Y ) * Extents.Z,
				Math.Abs( Axis.Item0.Z ) * Extents.X + Math.Abs( Axis.Item1.Z ) * Extents.Y + Math.Abs( Axis.Item2.Z ) * Extents.Z );
			return new Bounds( Center - half, Center + half );
		}
	}
}
