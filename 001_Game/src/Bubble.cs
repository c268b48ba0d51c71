/*
 * Drifts a UI control around the 0..1 area of its parent and reflects its direction at each edge,
 * while pulsing its background texture coordinates so the image wobbles; OnAttach picks the random
 * phase, direction and speed that OnTick and OnRenderUI then share.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;

namespace Game
{
	public class Bubble : Control
	{
		float localTime;
        static Random random = new Random();
		Vec2 dir = new Vec2();
		float speed = 0.01f;

		protected override void OnAttach()
		{
			base.OnAttach();

			localTime = (float)random.NextDouble() * 3.14159f;
			// X is scaled by a quarter before normalizing, so the motion is mostly vertical, and
			// speed comes out as 0.005 to 0.009.
			dir.X = ((float)random.NextDouble() - 0.5f) * 0.25f;
			dir.Y = (float)random.NextDouble() - 0.5f;
			dir.Normalize();
			speed = (random.Next(5) + 5) * 0.001f;
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI(renderer);

			float k = (float)Math.Sin( localTime );
			// When the horizontal stretch a peaks at 0.1, the vertical stretch b is 0, and the
			// reverse, so the texture squeezes one way and then the other.
			float a = (k + 1) * 0.05f;
			float b = (1 - k) * 0.05f;
			Rect coord = new Rect(0, 0, 1, 1);
			coord = this.BackTextureCoord;
			coord.Left = 0 - a;
			coord.Right = 1 + a;
			coord.Top = 0 - b;
			coord.Bottom = 1 + b;

			this.BackTextureCoord = coord;
		}

		protected override void OnTick( float delta )
		{
			base.OnTick(delta);

			localTime += delta * speed * 1000;

			ScaleValue position = Position;
			Vec2 pos = position.Value;
			pos += dir * delta * speed * 50;

			// Only the direction flips here; a position that overshoots by one step is stored and
			// pulled back on later ticks.
			if (pos.X < 0)
				dir.X = Math.Abs( dir.X );
			if (pos.X > 1)
				dir.X = -Math.Abs( dir.X );
			if (pos.Y < 0)
				dir.Y = Math.Abs( dir.Y );
			if (pos.Y > 1)
				dir.Y = -Math.Abs(dir.Y);
			
			position.Value = pos;
			this.Position = position;

		}

	}
}
