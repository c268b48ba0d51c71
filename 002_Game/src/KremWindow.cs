/*
 * A puzzle window that is solved by releasing the mouse over one hidden control, while a shelves
 * pane is drawn with a custom shader. The hidden control is made visible in Shown, which runs
 * after the fade-in finishes, and is hidden again on a close click or on detach. On every render
 * pass the shader mode is switched on for the pane before the window and its children draw, fed
 * with a time value and the mouse position. It is switched off again after they draw.
 */
using System.Collections.Generic;
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using Engine.SoundSystem;

namespace Game
{
    public class KremWindow : PuzzleTemplate
    {
        private Control _shelvesPane;
        private Control _kremBottle;

        public KremWindow()
        {
            resourceName = @"Gui\MyGUI\KremPuzzle.gui";
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            // FindCtrl may return null, so every later use of the bottle checks for it first.
            _kremBottle = Utilites.FindCtrl(window, "HiddenKrem");
            if (_kremBottle != null)
            {
                _kremBottle.MouseUp += OnMouseUpHiddenKrem;
            }
            // Looked up only among the layout root's direct children. If it is missing, all shader
            // work is skipped.
            _shelvesPane = window.Controls[@"Shelves"];
        }

        protected override void OnDetach()
        {
            if (_kremBottle != null)
                _kremBottle.Visible = false;

            base.OnDetach();
        }

        protected override void ClickClose(object sender)
        {
            if (_kremBottle != null)
                _kremBottle.Visible = false;

            base.ClickClose(sender);
        }

        protected override void Shown()
        {
            if (_kremBottle != null)
                _kremBottle.Visible = true;

            base.Shown();
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
        }

        /// <summary>
        /// There is no condition to test here: it always completes the puzzle and returns true.
        /// </summary>
        protected bool TestForComplite()
        {
            PuzzleComplete();
            return true;
        }

        protected void OnMouseUpHiddenKrem(Control sender, EMouseButtons button)
        {
            // The release only counts if the cursor is still inside the bottle's screen rectangle.
            // A press dragged off the bottle does nothing.
            if (sender.GetScreenRectangle().IsContainsPoint(EngineApp.Instance.MousePosition))
            {
                TestForComplite();
            }
        }

        protected override void OnMouseMove()
        {
            base.OnMouseMove();
        }

        protected override void OnBeforeRenderUIWithChildren(Engine.Renderer.GuiRenderer renderer)
        {
            if (_shelvesPane != null)
            {
                List<Engine.Renderer.GuiRenderer.CustomShaderModeParameter> parameters =
                    new List<Engine.Renderer.GuiRenderer.CustomShaderModeParameter>();

                // Engine time divided by 60 and wrapped into [0, 1). For example, a time of 90
                // gives 1.5 % 1 = 0.5, so the value ramps up and restarts every 60 time units.
                float time = (Engine.EngineApp.Instance.Time / 60.0f) % 1.0f;
                Vec2 mousePosition = EngineApp.Instance.MousePosition;

                // Time and mouse X/Y share one four-component parameter named "parameter"; the
                // fourth component is always 0.
                parameters.Add(new GuiRenderer.CustomShaderModeParameter("parameter",
                    new Engine.MathEx.Vec4(time, mousePosition.X, mousePosition.Y, 0.0f)));

                _shelvesPane.EnableCustomShaderMode(true,
                    @"Materials\Common\KremGuiRendering.cg_hlsl", null, parameters);
            }

            base.OnBeforeRenderUIWithChildren(renderer);
        }

        protected override void OnRenderUI(Engine.Renderer.GuiRenderer renderer)
        {
            base.OnRenderUI(renderer);
        }

        protected override void OnAfterRenderUIWithChildren(Engine.Renderer.GuiRenderer renderer)
        {
            // Disabling only after the base call keeps the shader active while the children render
            // as well.
            base.OnAfterRenderUIWithChildren(renderer);

            if (_shelvesPane != null)
                _shelvesPane.DisableCustomShaderMode();
        }
    }
}
