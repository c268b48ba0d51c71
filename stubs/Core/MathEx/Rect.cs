// Stand-in for the engine's maths types: only the members the game's files call.
namespace Engine.MathEx
{
	/// <summary>A 2D rectangle; Top is the smaller Y (screen coordinates grow downwards).</summary>
	public struct Rect
	{
		public float Left;
		public float Top;
		public float Right;
		public float Bottom;

		public Rect( float left, float top, float right, float bottom )
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public Rect( Vec2 minimum, Vec2 maximum )
		{
			Left = minimum.X;
			Top = minimum.Y;
			Right = maximum.X;
			Bottom = maximum.Y;
		}

		public Rect( Rect source )
		{
			this = source;
		}

		public Vec2 Minimum
		{
			get { return new Vec2( Left, Top ); }
			set
			{
				Left = value.X;
				Top = value.Y;
			}
		}

		public Vec2 Maximum
		{
			get { return new Vec2( Right, Bottom ); }
			set
			{
				Right = value.X;
				Bottom = value.Y;
			}
		}

		public Vec2 LeftTop
		{
			get { return new Vec2( Left, Top ); }
		}

		public Vec2 RightTop
		{
			get { return new Vec2( Right, Top ); }
		}

		public Vec2 LeftBottom
		{
			get { return new Vec2( Left, Bottom ); }
		}

		public Vec2 RightBottom
		{
			get { return new Vec2( Right, Bottom ); }
		}

		public Vec2 Size
		{
			get { return GetSize(); }
		}

		public Vec2 GetSize()
		{
			return new Vec2( Right - Left, Bottom - Top );
		}

		public Vec2 GetCenter()
		{
			return new Vec2( ( Left + Right ) * .5f, ( Top + Bottom ) * .5f );
		}

		/// <summary>True when the point lies inside or on the edge.</summary>
		public bool IsContainsPoint( Vec2 point )
		{
			return point.X >= Left && point.X <= Right && point.Y >= Top && point.Y <= Bottom;
		}

		/// <summary>True when the rectangles overlap or touch.</summary>
		public bool IsIntersectsRect( Rect other )
		{
			return other.Left <= Right && other.Right >= Left && other.Top <= Bottom && other.Bottom >= Top;
		}

		/// <summary>The rectangle moved by offset.</summary>
		public static Rect operator +( Rect rect, Vec2 offset )
		{
			return new Rect( rect.Left + offset.X, rect.Top + offset.Y, rect.Right + offset.X,
				rect.Bottom + offset.Y );
		}
	}
}
