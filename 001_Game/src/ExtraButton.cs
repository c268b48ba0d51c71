/*
 * Turns a button into a cooldown control: while it is disabled, OnTick counts currentTime up to
 * RespawnTime and then re-enables it, and OnRenderUI clips a child named Fade so that it shows the
 * fraction of the cooldown that has passed.
 */
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;

namespace Game
{
	public class ExtraButton : Button
	{
		float respawnTime;
		float currentTime;

        [Serialize]
		public float RespawnTime
		{
			get { return respawnTime; }
			set { respawnTime = value; }
		}

        public float CurrentTime
        {
            get { return currentTime; }
            set { currentTime = value; }
        }


        /// <summary>
        /// Only restarts the count from zero; Enable is not changed here.
        /// </summary>
        public void ResetRespawnTime()
        {
            currentTime = 0;
        }

		//----------------------------------------------------------------------------------------------
		protected override void OnRenderUI( GuiRenderer renderer )
		{
            // The clip is applied only when the application type is not Simulation; the base
            // rendering runs in every case.
            if (EngineApp.Instance.ApplicationType != EngineApp.ApplicationTypes.Simulation)
            {
				Control fade = Controls[ "Fade" ];
				if (fade != null)
				{
					if (!Enable)
					{
						fade.Visible = true;
						Rect rect = fade.GetScreenRectangle();
						// k is the elapsed fraction, and the visible part of Fade grows from the
						// bottom: at k = 0.5 the lower half of its rectangle is shown.
						float k = currentTime / respawnTime;
						float height = rect.Bottom - rect.Top;
						rect.Top = rect.Bottom - height * k;
						fade.SetScreenClipRectangle( rect );
					}
					else
					{
						fade.Visible = false;
					}
				}
            }

			base.OnRenderUI( renderer );
		}
		//----------------------------------------------------------------------------------------------
		protected override void OnTick( float delta )
		{
			if (!Enable)
			{
				currentTime += delta;
				// Clamped so that the fade reads full height on the frame the button comes back.
				if (currentTime > respawnTime)
				{
					currentTime = respawnTime;
					Enable = true;
				}
			}
			base.OnTick( delta );
		}
		//----------------------------------------------------------------------------------------------
	}
}
