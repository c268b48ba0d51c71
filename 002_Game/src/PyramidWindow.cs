/*
 * Drag-and-place puzzle built from three kinds of child controls, told apart by their names:
 * clicking a "Block" hides it and reveals the control named by its Text, an "Icon" is picked up
 * and follows the mouse, and a "Place" accepts the held icon only if the icon's Name equals the
 * place's Text. The held icon is kept in cursor, with its starting position in origPos so a right
 * click can put it back. Each correct drop makes the place visible, hides the icon and adds to
 * items; the fifth one completes the puzzle.
 */
using System;
using Engine;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.UISystem;

namespace Game
{
	public class PyramidWindow : PuzzleTemplate
	{
		int items;

		Control cursor;
		Control.ScaleValue origPos;

		public PyramidWindow()
		{
			resourceName = "Gui\\MyGUI\\PyramidPuzzle.gui";
			MouseCover = true;
        }
		
		protected override void OnAttach()
		{
			base.OnAttach();
            ShowBG();
            m_extraPos = m_origPos;
            MoveWindow(0);
            foreach (Control ctrl in this.Controls[Name].Controls)
			{
                if (ctrl.Name.Contains("Block"))
                {
                    ctrl.MouseDown += delegate(Control sender, EMouseButtons button)
                    {
                        Vec2 m = EngineApp.Instance.MousePosition;
                        Control item;
                        if(this.GetScreenRectangle().IsContainsPoint(m) && button == EMouseButtons.Left)
                        {
                            if (sender.Enable)
                            {
                                HideControl(sender);
                                sender.Enable = false;
                                // A block can be opened only once: it stays disabled, and its Text
                                // names the control it uncovers, if there is one.
                                item = this.Controls[Name].Controls[sender.Text];
                                if(item != null)
                                    ShowControl(item);
                            }
                        }
                    };
                }
                else if (ctrl.Name.Contains("Icon"))
                {
                    ctrl.MouseDown += delegate(Control sender, EMouseButtons button)
                    {
                        Vec2 m = EngineApp.Instance.MousePosition;
                        
                        if (this.GetScreenRectangle().IsContainsPoint(m) && button == EMouseButtons.Left)
                        {
							if(sender == cursor)
								return;
						
							// Only one icon can be held at a time; clicking another icon while one
							// is held does nothing.
							if(cursor != null)
								return;
                            cursor = sender;
					        origPos = sender.Position;
                            sender.TopMost = true;
                        }
						else
							if(button == EMouseButtons.Right)
							{
								if(cursor != null)
								{
									cursor.Position = origPos;
									cursor.TopMost = false;
								}
								cursor = null;
							}
                    };
                }
                else if (ctrl.Name.Contains("Place"))
                {
                    ctrl.MouseDown += delegate(Control sender, EMouseButtons button)
                    {
                        Vec2 m = EngineApp.Instance.MousePosition;
                        string id;
                        if (this.GetScreenRectangle().IsContainsPoint(m) && button == EMouseButtons.Left)
                        {
							if(!sender.Enable)
								return;

							if(cursor == null)
								return;
							
							id = sender.Text;
							// A wrong icon is not rejected visibly; it simply stays held.
							if(id == cursor.Name)
							{
                                sender.ColorMultiplier = new ColorValue(1, 1, 1);
								cursor.Visible = false;
								cursor = null;
								items++;
								TestForComplite();
							}
                        }
                    };
                }
			}
		}

        protected override void Shown()
        {
            foreach (Control ctrl in this.Controls[Name].Controls)
            {
            	if(!ctrl.Name.Contains("Place"))
            		continue;
            		
            	ctrl.Visible = true;
            	// Places are shown but fully transparent until the matching icon is dropped on
            	// them, which sets the multiplier to plain white.
            	ctrl.ColorMultiplier = new ColorValue(1,1,1,0);
            }
        }
 
        protected override void Closed()
        {
            base.Closed();
            HideBG();
        }
		
        protected override void OnMouseMove()
        {
            Vec2 m = EngineApp.Instance.MousePosition;
            if (cursor != null)
            {
                // Centres the held icon on the mouse, in screen units: a 0.04x0.04 icon with the
                // mouse at (0.5,0.5) is placed at (0.48,0.48).
                Vec2 s = cursor.GetScreenSize();
                s *= 0.5f;
                cursor.Position = new Control.ScaleValue(Control.ScaleType.Screen, m - s);
            }
            base.OnMouseMove();
        }
        
        
        protected bool TestForComplite()
		{
			// Completion needs exactly five correct drops, one for each matched place.
			if(items == 5)
				PuzzleComplete(1f);
			
			return false;
		}
		
        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
        }
	}
}
