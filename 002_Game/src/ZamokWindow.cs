/*
 * Runs a lock puzzle of up to five rings, r1 to r5, that spin in alternating directions after
 * Start. Each ring found turns slightly slower than the one before. Each press of Ok tests only
 * the first ring not yet locked: if the magnitude of its angle falls in its range, the ring locks
 * and the key shifts up and left. On a miss, every ring is unlocked and the error panel appears.
 * The four ring lists are filled together in OnAttach and share indices with the range array. Once
 * every ring is locked, the rings are hidden and the puzzle completes.
 */
using System;
using Engine;
using Engine.UISystem;
using Engine.MathEx;
using System.Collections.Generic;
namespace Game
{
	public class ZamokWindow : PuzzleTemplate
	{
        /// <summary>
        /// Parallel lists indexed by ring: the control, its signed speed in degrees per second, its
        /// current angle, and whether it is locked.
        /// </summary>
        List<ControlEx> _rings = new List<ControlEx>();
        List<float> _ringSpeeds = new List<float>();
        List<float> _ringAngles = new List<float>();
        List<bool> _ringState = new List<bool>();

        /// <summary>
        /// Accepted angle span for each ring index, compared with the absolute angle; index i
        /// applies to the i-th ring actually found.
        /// </summary>
        Range[] _ringRangeDefines = new Range[]{
            new Range(125,145),
            new Range(163,183),
            new Range(125,145),
            new Range(285,305),
            new Range(340,360)
        };

        int _numRings = 5;

        /// <summary>
        /// Speed of the first ring; later rings scale it down.
        /// </summary>
        float _baseSpeed = 80;

        /// <summary>
        /// Sine phase shared by the hand sway and the key sway, advanced 6 radians per second.
        /// </summary>
        float _period = 0;

        /// <summary>
        /// Initing is 0, so a new window starts in it.
        /// </summary>
        enum State
        {
            Initing = 0,
            Running = 1,
            Completing = 2
        }

        State _state;

        Control hand0;
        Control hand1;
        Control errorMessage;
        Control descriptionMessage;
        Control key;

        /// <summary>
        /// Recorded in Shown; every key offset is measured from it.
        /// </summary>
        Control.ScaleValue keyOrigPos;
        Control.ScaleValue handOrigPos;

        public ZamokWindow()
        {
            resourceName = "Gui\\MyGUI\\ZamokPuzzle.gui";
        }

        public ZamokWindow(string a_name)
        {
            // Loads the layout named by a_name under resourcePath instead of the default one.
            this.resourceName = this.resourcePath + a_name;
        }

        protected override void OnAttach()
        {
            base.OnAttach();
            (window.Controls["start"] as Button).Click += ClickStart;
            (window.Controls["ok"] as Button).MouseDown += ClickFinish;

            hand0 = window.Controls["hand0"];
            hand1 = window.Controls["hand1"];

            if (hand0 != null)
            {
                handOrigPos = hand0.Position;
                hand0.Visible = true;
            }

            if (hand1 != null)
            {
                hand1.Visible = false;
            }

            errorMessage = window.Controls["Error"];
            if (errorMessage != null)
            {
                errorMessage.Controls["ResetButton"].Visible = false;
                errorMessage.Controls["ResetButton"].Enable = false;
            }

            descriptionMessage = window.Controls["Info"];

            ShowError(false);

            float speedModifier = 1.0f;
            if (_numRings > 0)
            {
                _rings.Clear();
                for (int i=0; i<_numRings;++i)
                {
                    ControlEx obj = window.Controls[String.Format("r{0}", i + 1)] as ControlEx;
                    if (obj != null)
                    {
                        _rings.Add(obj);
                        // Odd indices spin in the negative direction, and the modifier drops 0.05
                        // only when a ring is found, so five rings run at 80, -76, 72, -68 and 64.
                        _ringSpeeds.Add((i & 1) == 1 ? -_baseSpeed * speedModifier : _baseSpeed * speedModifier);
                        _ringAngles.Add(0);
                        speedModifier -= 0.05f;
                        _ringState.Add(false);
                    }
                }
            }

            key = window.Controls["key"];
            if(key != null)
            {
                Control.ScaleValue pos = key.Position;
                Vec2 offsetPos = new Vec2(50, 50);
                // Shifts the key 50 units right and down from its layout position.
                pos.Value += offsetPos;
                key.Position = pos;
            }
        }

        void ClickStart(Control sender)
        {
            // Start only acts in Initing. It puts the key back at keyOrigPos, hides the error
            // panel, and returns early if enabled is false after TestForAvatarDialog.
            if (_state == State.Initing )
            {
                if (key != null)
                {
                    key.Position = keyOrigPos;
                }

                ShowError(false);
                TestForAvatarDialog();
                if (!enabled)
                {
                    return;
                }
                hand1.Visible = true;
                hand0.Visible = false;
                _state = State.Running;
            }
        }

        void ClickFinish(Control sender, EMouseButtons button)
        {
            int idx = 0;
            int numFails = 0;
            // Locked rings are counted in both idx and numFails. The loop stops at the first
            // unlocked ring and adds to idx only if that ring is in range.
            for (int i = 0; i < _ringAngles.Count; ++i)
            {
                if (_ringState[i] == false)
                {
                    // Abs lets negatively spinning rings use the same positive spans.
                    float ringAngleRase = Math.Abs(_ringAngles[i]);
                    if (_ringRangeDefines[i].Minimum <= ringAngleRase && _ringRangeDefines[i].Maximum >= ringAngleRase)
                    {
                        Control.ScaleValue pos = keyOrigPos;
                        // The key moves by 0.2 for the first ring or the index otherwise, times 8
                        // for the last ring and 7 for the rest; ring 2 moves it 14 units left and
                        // up from keyOrigPos.
                        float idxWeight = i == 0 ? 0.2f : i;
                        float keyMoveModifier = i == _ringAngles.Count - 1 ? 8 : 7;

                        pos.Value = new Vec2(pos.Value.X - idxWeight * keyMoveModifier, pos.Value.Y - idxWeight * keyMoveModifier);
                        key.Position = pos;
                        _ringState[i] = true;
                        ++idx;
                    }
                    break;
                }
                ++idx;
                ++numFails;
            }
            // numFails equals idx only when the tested ring missed. With rings 0 and 1 locked and
            // ring 2 out of range, both are 2 and the error path runs; a hit would make idx 3.
            if (!TestForComplite() && numFails == idx)
            {
                // ShowError(true) also resets and unlocks every ring, so a miss restarts from the
                // first ring.
                ShowError(true);
                TestForAvatarDialog();
                if (!enabled)
                {
                    return;
                }
                hand1.Visible = false;
                hand0.Visible = true;
                // Going back to Initing lets Start begin a new run.
                if (_state == State.Running)
                {
                    _state = State.Initing;
                }
            }
        }

       protected bool TestForComplite()
        {
            int numFinishStates = 0;
            for (int i = 0; i < _ringState.Count; i++)
            {
                if (_ringState[i] )
                {
                    ++numFinishStates;
                }
            }

            // Once all rings are locked the state becomes Completing; the next block hides the
            // hands, clears and hides every ring and calls PuzzleComplete.
            if (numFinishStates == _ringState.Count)
            {
                _state = State.Completing;
            }

            if (_state == State.Completing)
            {
                hand1.Visible = false;
                hand0.Visible = false;

                for (int i = 0; i < _rings.Count;++i )
                {
                    _rings[i].ResetRotate();
                    _rings[i].Visible = false;
                }

                PuzzleComplete();
            }

            return _state == State.Completing;
        }

       protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            if (!enabled)
            {
                return;
            }

            _period += delta * 6.0f;
            float offsetX = MathFunctions.Sin(_period);

            // Only the visible hand sways, ±6 units around hand0's original X.
            if (hand0 != null && hand0.Visible)
            {
                var pos = hand0.Position;
                var val = pos.Value;
                val.X = handOrigPos.Value.X + offsetX * 6;
                pos.Value = val;
                hand0.Position = pos;
            }
            if (hand1 != null && hand1.Visible)
            {
                var pos = hand1.Position;
                var val = pos.Value;
                val.X = handOrigPos.Value.X + offsetX * 6;
                pos.Value = val;
                hand1.Position = pos;
            }

            if (_state == State.Running)
            {
                int numFinisheds = 0;

                for (int i = 0; i < _rings.Count; ++i)
                {
                    if (_ringState[i] == false)
                    {
                        // Each unlocked ring advances by its speed times frame time and wraps once
                        // past ±360, so its angle stays within one turn in its spin direction.
                        _ringAngles[i] += _ringSpeeds[i] * delta;

                        if (_ringSpeeds[i] < 0)
                        {
                            if (_ringAngles[i] < -360)
                            {
                                _ringAngles[i] += 360.0f;
                            }
                        }
                        else
                        {
                            if (_ringAngles[i] > 360)
                            {
                                _ringAngles[i] -= 360.0f;
                            }
                        }
                        Rect rect = _rings[i].GetScreenRectangle();
                        _rings[i].Rotate(_ringAngles[i], (rect.Minimum + rect.Maximum) * 0.5f);
                    }
                    else
                    {
                        // Locked rings are held at the middle of their span, for example 135 for
                        // the first; the value is negated for negative spinners to match their
                        // direction.
                        _ringAngles[i] = (_ringRangeDefines[i].Minimum + _ringRangeDefines[i].Maximum) * 0.5f;
                        Rect rect = _rings[i].GetScreenRectangle();
                        _rings[i].Rotate(_ringSpeeds[i] < 0 ? -_ringAngles[i] : _ringAngles[i], (rect.Minimum + rect.Maximum)*0.5f);

                        numFinisheds++;
                    }
                }

                if (key != null)
                {
                    var pos = key.Position;
                    // The key shifts up and left by the count of locked rings, weighted as in
                    // ClickFinish, plus a ±3 diagonal sway; with two rings locked it sits 14 units
                    // up and left of keyOrigPos before sway.
                    var idxWeight = numFinisheds == 0 ? 0.2f : numFinisheds;
                    offsetX *= 3;
                    var keyMoveModifier = numFinisheds == _ringAngles.Count - 1 ? 8 : 7;
                    pos.Value = new Vec2(keyOrigPos.Value.X - keyMoveModifier * idxWeight + offsetX, keyOrigPos.Value.Y - keyMoveModifier * idxWeight + offsetX);
                    key.Position = pos;
                }
            }
        }

       protected override void Shown()
       {
           base.Shown();
           if (key != null)
           {
               // Records the key's position when the window is shown; ClickStart, ClickFinish and
               // OnTick measure from it.
               keyOrigPos = key.Position;
           }

       }

       protected override void Reset()
        {
            base.Reset();
            // Unlocks every ring after the base reset; angles and state are left unchanged.
            for (int i = 0; i < _ringState.Count; ++i)
            {
                _ringState[i] = false;
            }
        }

        private void ShowError(bool showError)
        {
            // Showing the error also resets the window; the error and description panels, when
            // present, are always shown opposite each other.
            if(showError)
            {
                Reset();
            } 

            if (errorMessage != null)
            {
                errorMessage.Visible = showError;
            }

            if (descriptionMessage != null)
            {
                descriptionMessage.Visible = !showError;
            }
        }
	}
}
