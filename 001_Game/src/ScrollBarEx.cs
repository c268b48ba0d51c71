/*
 * Extends ScrollBar so that a child named LeftBar is clipped to the screen area left of the
 * thumb's center, giving a fill that follows the thumb.
 */
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;

namespace Game
{
	public class ScrollBarEx : ScrollBar
	{

		//----------------------------------------------------------------------------------------------
		protected override void OnRenderUI( GuiRenderer renderer )
		{
			if (EngineApp.Instance.ApplicationType != EngineApp.ApplicationTypes.Simulation)
			{
				Control leftBar = Controls[ "LeftBar" ];
				if (leftBar != null)
				{
					if (BarControl != null)
					{
						Vec2 center = BarControl.GetScreenRectangle().GetCenter();
						// The clip rectangle is in screen units and covers the full height, from
						// the screen's left edge to the thumb's center X.
						leftBar.SetScreenClipRectangle( new Rect( 0, 0, center.X, 1 ) );
					}
				}
			}

			base.OnRenderUI( renderer );
		}
		//----------------------------------------------------------------------------------------------
	}
}
