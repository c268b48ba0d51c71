/*
 * Runs a control panel for the HOKranVertolet entity found by name. On attach it loads the panel,
 * slides it into place and flies the default camera to a fixed viewpoint over the same time, and
 * wires the arrow, attach, detach and close buttons to the entity. Each tick, OnTick advances the
 * slide and the camera blend together, passes the held direction to _vertolet.Move, moves the glow
 * to the node that call returns, and ticks the entity world. Closing takes two HideForm calls: one
 * from the Shown state starts the slide-out and the camera return, and OnTick makes the second
 * once the panel has left, which hides and detaches it.
 */
using Engine;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MathEx;
using GameCommon;
using GameEntities;

namespace Game
{
    public class KranVertoletWindow : Control
    {
        /// <summary>
        /// Entity named l6_vertolet01_0, or null if none exists; HideForm, OnTick and the attach
        /// and detach handlers check for null.
        /// </summary>
        HOKranVertolet _vertolet;

        /// <summary>
        /// Resting position of the panel as loaded from the .gui file; the slide-in stops at its Y.
        /// </summary>
        Control.ScaleValue targetVal;
        Control window;
        WindowStatus winStatus;

        /// <summary>
        /// Direction of the arrow button being held; Undefined means OnTick sends no move to
        /// _vertolet.
        /// </summary>
        HOKranVertolet.KranVertoletMove _moveType = HOKranVertolet.KranVertoletMove.Undefined;

        /// <summary>
        /// New minus old for position, direction and up; MoveCamera scales it for the linear
        /// position blend.
        /// </summary>
        Vec3[] _relativetCameraData;
        Vec3[] _oldCameraData;
        Vec3[] _newCameraData;

        /// <summary>
        /// Fixed camera position, view direction and up vector that the camera flies to while the
        /// panel is open.
        /// </summary>
        Vec3[] _targetCameraData = new Vec3[]
        {
          new Vec3(-40.17989f, -71.34818f, 43.1897f),
          new Vec3(0.3901927f, 0.8449489f, -0.3658019f),
          new Vec3(0, 0, 1)
        };

        /// <summary>
        /// Slide speed in panel Y units per second; it also sets how long the camera blend lasts.
        /// </summary>
        float _activationSpeed = 0.5f;
        /// <summary>
        /// Y the panel starts from when sliding in, and must pass when sliding out.
        /// </summary>
        float _activationDistance = 0.5f;
        float _activationTimeLimit;
        float _activationTimeCurr;

        /// <summary>
        /// GameWindow camera-control flag saved before the panel forces it on; HideForm restores
        /// it.
        /// </summary>
        bool IsControlCameraEnabled;

        protected override void OnAttach()
        {
            base.OnAttach();

            window = ControlDeclarationManager.Instance.CreateControl(@"Gui\MyGUI\KranVertolet.gui");
            if (window != null)
            {
                winStatus = WindowStatus.WindowFadeOn;
                // Must run before any MoveCamera call so that the old and new camera arrays are
                // filled.
                InitCameraData(true);
                targetVal = window.Position;

                Control.ScaleValue curVal = targetVal;
                Vec2 point = curVal.Value;
                point.Y = _activationDistance;
                
                // Slide time equals camera blend time, so both finish together. Example: a resting
                // Y of 0.1 gives (0.5 - 0.1) / 0.5 = 0.8 seconds; a resting Y of 0.5 gives zero,
                // and the camera jumps straight to the target on the first tick.
                _activationTimeLimit = (_activationDistance - curVal.Value.Y) / _activationSpeed;
                _activationTimeCurr = 0;

                // Start the panel at Y = _activationDistance; OnTick lowers Y toward the resting
                // value.
                curVal.Value = point;
                window.Position = curVal;
                Controls.Add(window);

                ((Engine.UISystem.Button)window.Controls["buttonDOWN"]).MouseDown +=
                    delegate(Control sender, EMouseButtons button)
                    {
                        // Pressing an arrow sets the direction and marks the move as running;
                        // OnTick keeps moving until MouseUp clears both.
                        _moveType = HOKranVertolet.KranVertoletMove.MoveBottom;
                        _vertolet.MoveInProgress = true;
                    };

                ((Engine.UISystem.Button)window.Controls["buttonUP"]).MouseDown +=
                    delegate(Control sender, EMouseButtons button)
                    {
                        _moveType = HOKranVertolet.KranVertoletMove.MoveTop;
                        _vertolet.MoveInProgress = true;
                    };

                ((Engine.UISystem.Button)window.Controls["buttonLEFT"]).MouseDown +=
                    delegate(Control sender, EMouseButtons button)
                    {
                        _moveType = HOKranVertolet.KranVertoletMove.MoveLeft;
                        _vertolet.MoveInProgress = true;
                    };

                ((Engine.UISystem.Button)window.Controls["buttonRIGHT"]).MouseDown +=
                    delegate(Control sender, EMouseButtons button)
                    {
                        _moveType = HOKranVertolet.KranVertoletMove.MoveRight;
                        _vertolet.MoveInProgress = true;
                    };

                ((Engine.UISystem.Button)window.Controls["buttonDOWN"]).MouseUp += MyButton_Up;
                ((Engine.UISystem.Button)window.Controls["buttonUP"]).MouseUp += MyButton_Up;
                ((Engine.UISystem.Button)window.Controls["buttonLEFT"]).MouseUp += MyButton_Up;
                ((Engine.UISystem.Button)window.Controls["buttonRIGHT"]).MouseUp += MyButton_Up;
                ((Engine.UISystem.Button)window.Controls["buttonAttach"]).Click += MyButton_ClickAttach;
                ((Engine.UISystem.Button)window.Controls["buttonDetach"]).Click += MyButton_ClickDetach;
                ((Engine.UISystem.Button)window.Controls["Close"]).Click += CloseButton_Click;

                // The panel only takes over when activation succeeds; the entity then gets the
                // same duration as the camera blend, and camera control is forced on.
                _vertolet = Entities.Instance.GetByName("l6_vertolet01_0") as HOKranVertolet;
                if ((_vertolet != null) && _vertolet.Activate(true))
                {
                    _vertolet.ActivationTime = _activationTimeLimit;
                    IsControlCameraEnabled = GameWindow.Instance.ControlCameraEnabled;
                    GameWindow.Instance.ControlCameraEnabled = true;
                }
            }
            // Keep the entity world simulating while the panel is attached, since OnTick ticks it
            // by hand.
            EntitySystemWorld.Instance.Simulation = true;

            GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>().HighlightedNode = null;
        }

        protected override bool OnCreate()
        {
            bool result = base.OnCreate();
            EntitySystemWorld.Instance.Simulation = true;

            return result;
        }
        
        private void MyButton_Click(object sender)
        {
            HideForm();

            Engine.EntitySystem.EntitySystemWorld.Instance.ResetExecutedTime();
        }

        private void MyButton_ClickAttach(object sender)
        {
            if (_vertolet != null)
                _vertolet.TryAttach(true);
        }

        private void MyButton_ClickDetach(object sender)
        {
            // A successful detach closes the panel and disables the entity; a failed one changes
            // nothing.
            if ((_vertolet != null) && _vertolet.TryAttach(false))
            {
                HideForm();
                _vertolet.Enabled = false;
            }
        }

        private void MyButton_Up(Control sender, EMouseButtons button)
        {
            // Only a release that follows a press stops the move, so a stray MouseUp leaves the
            // state alone.
            if (_vertolet.MoveInProgress)
            {
                _moveType = HOKranVertolet.KranVertoletMove.Undefined;
                _vertolet.MoveInProgress = false;
            }
        }

        private void CloseButton_Click(object sender)
        {
            HideForm();
        }

        protected override bool OnKeyDown(KeyEvent e)
        {
            if (base.OnKeyDown(e))
            {
                return true;
            }

            if (e.Key == EKeys.Escape)
            {
                // Escape counts as handled only when HideForm returns true.
                return HideForm();
            }

            return false;
        }

        /// <summary>
        /// Node that is currently glowing; OnTick swaps it whenever _vertolet.Move reports a
        /// different node.
        /// </summary>
        private SceneNode _highlightedNode = null;

        public bool HideForm()
        {
            // From Shown, deactivate the entity and reverse the camera blend, then start sliding
            // out. If Activate(false) fails, the method returns false and the panel stays shown.
            if (winStatus == WindowStatus.WindowShown)
            {
                if (_vertolet != null)
                {
                    if (_vertolet.Activate(false))
                    {
                        // Swaps the saved camera with the target, so MoveCamera now flies back to
                        // where the camera was before the panel opened; the timer restarts from
                        // zero.
                        InitCameraData(false);
                        _activationTimeCurr = 0;
                    }
                    else
                        return false;
                }

                winStatus = WindowStatus.WindowFadeOff;

                GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>().RemoveGlow(_highlightedNode);
            }
            else
            {
                // Any other state restores the saved camera-control flag. When OnTick calls this
                // after the slide-out (state Hidden), it also hides every child and detaches the
                // panel.
                GameWindow.Instance.ControlCameraEnabled = IsControlCameraEnabled;

                if (winStatus == WindowStatus.WindowHidden)
                {
                    foreach (Engine.UISystem.Control control in Controls)
                        control.Visible = false;
                    SetShouldDetach();
                }
            }
            return true;
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            if (winStatus == WindowStatus.WindowFadeOn)
            {
                MoveCamera(delta);

                Control.ScaleValue curVal = window.Position;
                Vec2 point = curVal.Value;
                // Y falls by _activationSpeed * delta each tick and is clamped at the resting Y,
                // which switches the state to Shown.
                point.Y -= _activationSpeed * delta;
                if (point.Y < targetVal.Value.Y)
                {
                    point.Y = targetVal.Value.Y;
                    winStatus = WindowStatus.WindowShown;
                }
                curVal.Value = point;
                window.Position = curVal;
            }
            else if (winStatus == WindowStatus.WindowFadeOff)
            {
                MoveCamera(delta);

                Control.ScaleValue curVal = window.Position;
                Vec2 point = curVal.Value;
                point.Y += _activationSpeed * delta;
                // Past _activationDistance the panel counts as gone, and HideForm finishes the
                // close within this same tick.
                if (point.Y > _activationDistance)
                {
                    winStatus = WindowStatus.WindowHidden;
                    HideForm();
                }
                curVal.Value = point;
                window.Position = curVal;
            }

            if (_moveType != HOKranVertolet.KranVertoletMove.Undefined && _vertolet != null)
            {
                // Move returns the node to highlight for the current position; the glow follows it
                // only when it changes.
                SceneNode newHighlightedNode = _vertolet.Move(_moveType, delta);
                if (_highlightedNode != newHighlightedNode)
                {
                    GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>().RemoveGlow(_highlightedNode);
                    GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>().AddGlow(newHighlightedNode);
                    _highlightedNode = newHighlightedNode;
                }
            }

            // The entity world is ticked here so the scene keeps animating while the panel is
            // attached.
            if (Engine.EntitySystem.EntitySystemWorld.Instance != null)
                Engine.EntitySystem.EntitySystemWorld.Instance.Tick();

        }

        private void InitCameraData(bool activate)
        {
            Camera camera = RendererWorld.Instance.DefaultCamera;

            if (activate)
            {
                // Opening: remember the current camera and fly to the fixed target.
                _oldCameraData = new Vec3[] { camera.Position, camera.Direction, camera.FixedUp };
                _newCameraData = _targetCameraData;
            }
            else
            {
                // Closing: fly from the target back to the remembered camera; this needs an
                // earlier call with true.
                _newCameraData = _oldCameraData;
                _oldCameraData = _targetCameraData;
            }

            _relativetCameraData = new Vec3[]
            {
              _newCameraData[0] - _oldCameraData[0],
              _newCameraData[1] - _oldCameraData[1],
              _newCameraData[2] - _oldCameraData[2]
            };
        }

        private void MoveCamera(float delta)
        {
            _activationTimeCurr += delta;
            if (_activationTimeCurr < _activationTimeLimit)
            {
                // Blend factor running from 0 to 1. Example: 0.4 s into a 0.8 s limit gives 0.5,
                // so the camera sits halfway along the position difference.
                float epsilon = _activationTimeCurr / _activationTimeLimit;
                RendererWorld.Instance.DefaultCamera.Position = _oldCameraData[0] + _relativetCameraData[0] * epsilon;

                // Direction is blended as a rotation: each vector becomes a Z-up quaternion, Slerp
                // interpolates between them, and the first axis (Item0) of the resulting matrix is
                // the blended vector.
                Quat quat1 = Quat.FromDirectionZAxisUp(_oldCameraData[1]);
                Quat quat2 = Quat.FromDirectionZAxisUp(_newCameraData[1]);
                Quat quat = Quat.Slerp(quat1, quat2, epsilon);
                RendererWorld.Instance.DefaultCamera.Direction = quat.ToMat3().Item0;

                // The up vector is blended the same way, treated as a direction.
                quat1 = Quat.FromDirectionZAxisUp(_oldCameraData[2]);
                quat2 = Quat.FromDirectionZAxisUp(_newCameraData[2]);
                quat = Quat.Slerp(quat1, quat2, epsilon);
                RendererWorld.Instance.DefaultCamera.FixedUp = quat.ToMat3().Item0;
            }
            else
            {
                // Once the time runs out, snap exactly to the end values so no partial blend
                // remains.
                RendererWorld.Instance.DefaultCamera.Position = _newCameraData[0];
                RendererWorld.Instance.DefaultCamera.Direction = _newCameraData[1];
                RendererWorld.Instance.DefaultCamera.FixedUp = _newCameraData[2];
            }
        }
    }
}
