/*
 * Sways a control by Amplitude times the sine of a growing angle, applying the offset only while
 * it renders.
 */
using System.ComponentModel;
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;

namespace Game
{
	public class Hand : Control
	{
		float angle;

        [Serialize]
		[DefaultValue(typeof(Vec2), "6 0")]
        [Category("MySettings")]
		public Vec2 Amplitude
		{
			get { return amplitude; }
			set { amplitude = value; }
		} Vec2 amplitude = new Vec2(6, 0);

		float speed = 6;

		protected override void OnAttach()
		{
			base.OnAttach();

		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			ScaleValue back = Position;
			ScaleValue newPos = Position;
			Vec2 addon = Amplitude*MathFunctions.Sin( angle );
			newPos.Value = back.Value + addon;
			Position = newPos;

			base.OnRenderUI( renderer );

			// Restoring the stored position keeps the sway from adding up across frames.
			Position = back;
			
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
			// With speed 6, a full swing takes 2π/6, about 1.05 units of delta.
			angle += delta * speed;
		}

	}
}
