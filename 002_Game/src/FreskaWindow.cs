/*
 * Rotating-tile puzzle: each child whose name starts with "Part" keeps its current rotation in
 * degrees in UserData, starts scrambled, and is turned a quarter at a time with the mouse.
 * OnAttach scrambles the parts and wires their clicks, FurRotatePart animates a turn step by step
 * through an HOFunctorMgr functor, RecalcAngle folds a full turn back to 0, and TestForComplite
 * calls PuzzleComplete once every part reads exactly 0. A part is disabled while it turns, so
 * clicks on it are ignored until its animation ends.
 */
using System;
using Game;
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace Game
{
	public class FreskaWindow : PuzzleTemplate
	{
		public FreskaWindow(string a_resource)
		{
			resourceName = resourcePath + a_resource;
		}


		protected override void OnAttach()
        {
            base.OnAttach();

            foreach (Control ctrl in this.Controls[Name].Controls)
            {
                // если есть часть пазла то вращаем ее каждую на свой угол
                if (ctrl.Name.StartsWith("Part"))
                {
                    // UserData must hold a float before RotatePart casts it and adds to it; a
                    // random roll of 0 leaves that part already solved.
                    ctrl.UserData = 0f;
                    RotatePart(ctrl, World.Instance.Random.Next(4) * 90f);
                }
            }

            foreach (Control ctrl in this.Controls[Name].Controls)
            {
                if (ctrl.Name.StartsWith("Part"))
                {
                    ctrl.MouseDown += delegate(Control sender, EMouseButtons button)
                    {
                        
                        Vec2 m = EngineApp.Instance.MousePosition;
                        // Clicks count only inside this window's screen rectangle; left turns by
                        // +90, right by -90, and a part that is still animating is disabled and
                        // ignored.
                        if (this.GetScreenRectangle().IsContainsPoint(m))
                        {
                            if (button == EMouseButtons.Left && sender.Enable)
                            {
                                FurRotatePart(sender, 90f);
                                GameEngineApp.Instance.ControlManager.PlaySound("HO/Sounds/main_rock_logic.ogg");
                            }
                            else if (button == EMouseButtons.Right && sender.Enable)
                            {
                                FurRotatePart(sender, -90f);
                                GameEngineApp.Instance.ControlManager.PlaySound("HO/Sounds/main_rock_logic.ogg");
                            }
                        }
                    };
                }
            }
        }
        
        // поворнуть часть пазла
        private void RotatePart(Control sender, float a_angle)
        {
            // вычисляем координаты центра части чтобы развернуть ее относительно него
            Rect rect = sender.GetScreenRectangle();
            Vec2 center = 0.5f * (rect.Minimum + rect.Maximum);
            sender.UserData = (float)sender.UserData + a_angle;
            RecalcAngle(sender);
            (sender as ControlEx).Rotate((float)sender.UserData, center);
        }
        
        private void FurRotatePart(Control sender, float a_angle)
        {
            float originalAngle = (float)sender.UserData;
            // Example: a part at 270 clicked with the left button gets destAngle 360, and after
            // the final step RecalcAngle turns 360 into 0.
            float destAngle = originalAngle + a_angle;
            float angle = originalAngle;
            sender.Enable = false;
            GameEntities.HOFunctorMgr.Instance.AddFunctor(0.0001f, delegate(object arg)
            {
            	float retval = 0.0001f;
            	
                // Each call advances by 3 * a_angle * TickDelta, e.g. 270 * TickDelta for a left
                // click; an overshoot past destAngle is clamped below, which also re-enables the
                // part and makes the delegate return 0 instead of 0.0001.
                angle += a_angle * 3 * Entity.TickDelta;
                if (a_angle > 0)
                {
                    if (angle > destAngle)
                    {
                        angle = destAngle;
                        retval = 0f;
                        sender.Enable = true;
                    }
                }
                else
                {
                    if (angle < destAngle)
                    {
                        angle = destAngle;
                        retval = 0f;
                        sender.Enable = true;
                    }
                }
                // The centre is recomputed on every step from the current screen rectangle, and
                // the part is drawn at the absolute angle rather than by the increment.
                Rect rect = sender.GetScreenRectangle();
                Vec2 center = 0.5f * (rect.Minimum + rect.Maximum);
                sender.UserData = angle;
                (sender as ControlEx).Rotate((float)sender.UserData, center);

                // Normalising and the win check run only on the final step, so intermediate angles
                // never count as solved.
                if(retval == 0f)
                {
                	RecalcAngle(sender);
                	TestForComplite();
                }
            	return retval;
            }, this);
        }
        
        private void RecalcAngle(Control sender)
		{
			float res = (float)sender.UserData;
			// Only a full turn is folded: 360 or -360 become 0, while values like -90 or 270 are
			// kept, so a part reaches 0 either by turning straight back (e.g. -90 then +90) or by
			// completing a turn.
			if(res >= 359)
				res = 0;

			if(res <= -359)
				res = 0;
			
			sender.UserData = res;
		}



		protected bool TestForComplite()
		{
			bool retval = true;
			
			foreach (Control ctrl in this.Controls[Name].Controls)
            {
                if (ctrl.Name.StartsWith("Part"))
                {
                	float a = (float)ctrl.UserData;
                	// Exact comparison holds because the final angle is clamped to destAngle, a
                	// sum of multiples of 90.
                	if(a != 0.0f)
                		retval = false;
                }
            }
			
			if(retval)
				PuzzleComplete();
			
			return retval;
		}

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
        }
	}
}
