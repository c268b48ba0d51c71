/*
 * Runs a puzzle in which the player left-clicks an "Ice" piece to select it, then left-clicks a
 * nearby "Water" piece to swap the two; a right click drops the selection. The click handlers only
 * record state in fields, and OnTick does the work: it pulses the selected button and slides the
 * two swapped pieces past each other. When a slide ends, all marks are cleared and spread again
 * from the Exit control through pieces closer than 40 units. The puzzle completes once every
 * "Olen" control has been reached.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using Engine.FileSystem;

namespace Game
{
	public class OleniWindow : PuzzleTemplate
	{
		Control helperItem;
		Control controlledItem;

		/// <summary>
		/// While a swap slide runs, srcItem and destItem are both set, and clicks on Ice pieces
		/// cannot change the selection until OnTick clears them.
		/// </summary>
		Control srcItem;
		Control destItem;
		Vec2 srcPos;
		Vec2 destPos;
		/// <summary>
		/// coef is the slide progress from 0 to 1, and angle is the phase of the selection pulse.
		/// </summary>
		float coef;
		float angle;

		public OleniWindow()
		{
			resourceName = "Gui\\MyGUI\\OleniPuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			helperItem = window.Controls["PieceHelper"];
			foreach( Control i in Controls[Name].Controls)
			{
				if( i.Name.StartsWith( "Ice"))
				{
					i.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 pos = EngineApp.Instance.MousePosition;

						if( GetScreenRectangle().IsContainsPoint(pos) == true)
						{
							if( button == EMouseButtons.Left)
							{
								// Blocking selection during a slide keeps the moving pieces tied
								// to their saved start and end positions.
								if( srcItem == null && destItem == null)
								{
									Button oldButton = controlledItem as Button;
									if( oldButton != null)
										oldButton.Active = false;
									controlledItem = sender;
									angle = 0;
									Button newButton = controlledItem as Button;
									if( newButton != null)
										newButton.Active = true;
								}
							}
							else
							{
								if( button == EMouseButtons.Right)
								{
									Button oldButton = controlledItem as Button;
									if( oldButton != null)
										oldButton.Active = false;
									controlledItem = null;
								}
							}
						}
					};
				}

				if( i.Name.StartsWith( "Water"))
				{
					i.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 pos = EngineApp.Instance.MousePosition;

						if( GetScreenRectangle().IsContainsPoint(pos) == true)
						{
							if( button == EMouseButtons.Left)
							{
								if( controlledItem != null)
								{
									SwapSafe( controlledItem, sender);
								}
							}
						}
					};
				}
			}
		}

		protected void EnableIces()
		{
			// Old marks must be cleared first, because a piece with non-empty Text is never
			// visited again.
			ResetIce();
			EnableIce( Controls[Name + "\\Exit"]);
		}

		/// <summary>
		/// Two distinct, non-null controls count as linked when their positions are under 40 apart;
		/// for example (0,0) and (30,20) are 36 apart and link, while (0,0) and (40,0) do not.
		/// </summary>
		protected bool TestIceToEnable( Control a_control1, Control a_control2)
		{
			if( a_control1 == null)
				return false;

			if( a_control2 == null)
				return false;

			if( a_control1 == a_control2)
				return false;

			Control.ScaleValue pos1 = a_control1.Position;
			Control.ScaleValue pos2 = a_control2.Position;

			Vec2 vec1 = pos1.Value;
			Vec2 vec2 = pos2.Value;

			if( ( vec2 - vec1).Length() < 40)
				return true;

			return false;
		}

		/// <summary>
		/// Depth-first spread: each linked Ice or Olen with empty Text is marked "1" and tinted red
		/// before recursing, so the Text check both prevents revisits and ends the recursion.
		/// </summary>
		protected void EnableIce( Control a_control)
		{
			foreach( Control i in Controls[Name].Controls)
			{
				if( i.Name.StartsWith( "Ice") || i.Name.StartsWith( "Olen"))
				{
					if( TestIceToEnable( a_control, i))
					{
						if( i.Text == "")
						{
							i.Text = "1";
							i.ColorMultiplier = new ColorValue( 1.0f, 0.0f, 0.0f);
							EnableIce( i);
						}
					}
				}
			}
		}

		protected void ResetIce()
		{
			foreach( Control i in Controls[Name].Controls)
			{
				if( i.Name.StartsWith( "Ice") || i.Name.StartsWith( "Olen"))
				{
					i.ColorMultiplier = new ColorValue( 1.0f, 1.0f, 1.0f);
					i.Text = "";
				}
			}
		}

		protected void SwapSafe( Control a_control1, Control a_control2)
		{
			Control.ScaleValue pos1 = a_control1.Position;
			Control.ScaleValue pos2 = a_control2.Position;

			Vec2 vec1 = pos1.Value;
			Vec2 vec2 = pos2.Value;

			// Only pieces under 35 apart swap; a farther Water click is ignored and the selection
			// is kept.
			if( ( vec2 - vec1).Length() < 35)
			{
				srcPos = a_control1.Position.Value;
				destPos = a_control2.Position.Value;
				coef = 0;
				srcItem = a_control1;
				destItem = a_control2;
				Button oldButton = controlledItem as Button;
				if( oldButton != null)
					oldButton.Active = false;
				controlledItem = null;
			}

		}

		protected bool TestForComplite()
		{
			bool complite = true;
			foreach( Control i in Controls[Name].Controls)
			{
				if( i.Name.StartsWith( "Olen"))
				{
					// A single unreached Olen is enough to leave the puzzle incomplete.
					if( i.Text == "")
						complite = false;
				}
			}

			if( complite == true)
			{
				PuzzleComplete();
				return true;
			}

			return false;
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

			if( !enabled)
				return;


			Button button = controlledItem as Button;


			if( button != null)
			{
				angle += delta;

				// The cosine swings between -1 and 1, so the active control's size is the button's
				// size plus or minus up to 3 per axis. It repeats about every 2.1 seconds, and it
				// does not build up because it is read from button.Size each tick.
				float add = (float)( Math.Cos( angle * 3.0f));

				Control.ScaleValue s = button.Size;
				Vec2 v = s.Value;

				v.X += add * 3.0f;
				v.Y += add * 3.0f;

				s.Value = v;
				button.ActiveControl.Size = s;
			}




			if( srcItem != null && destItem != null)
			{

				// Doubling delta makes a slide take half a second, and the clamp makes the exact
				// test against 1 below succeed.
				coef += delta * 2;
				if( coef > 1)
				{
					coef = 1;
				}

				Vec2 val1 = Vec2.Lerp( srcPos, destPos, coef);

				Control.ScaleValue pos1 = srcItem.Position;
				pos1.Value = val1;
				srcItem.Position = pos1;

				// The reversed interpolation moves the second piece toward the first piece's
				// start, so the two pieces trade places.
				Vec2 val2 = Vec2.Lerp( destPos, srcPos, coef);

				Control.ScaleValue pos2 = destItem.Position;
				pos2.Value = val2;
				destItem.Position = pos2;



				if( coef == 1)
				{
					srcItem = null;
					destItem = null;
					EnableIces();
					TestForComplite();
				}
			}
		}
	}
}
