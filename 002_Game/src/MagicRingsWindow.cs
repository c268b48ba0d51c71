/*
 * Builds and runs a rotating-rings puzzle from a GUI window's controls. OnAttach makes a MagicRing
 * for every control whose name contains "right". When the counts match, it pairs each ring with
 * the nearest "left" control and gives it the six colour-named controls closest to that pair's
 * centre. Diamonds picked by two rings become shared positions linking them. GeneratePuzzle
 * scrambles the rings with instant turns, and clicks start half-second turns that OnTick animates.
 * After each finished turn, shared diamonds are handed to neighbour rings and every diamond's
 * colour is checked against the one first found at its position.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using GameEntities;

namespace Game
{
    public class MagicRingsWindow : PuzzleTemplate
    {
        protected const float RING_SPEED = 10f;
        /// <summary>
        /// A ring given fewer than six candidates receives an empty list, and VerifyControls then
        /// leaves it without positions.
        /// </summary>
        public const int NumDimondsInRing = 6;

        private List<MagicRing> _rings = new List<MagicRing>();

        public MagicRingsWindow()
        {
            resourceName = "Gui\\MyGUI\\MagicRingsOnePuzzle.gui";
        }

        public MagicRingsWindow(string a_resource)
        {
            resourceName = resourcePath + a_resource;
        }

        protected override void OnAttach()
        {
            base.OnAttach();

            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // Neither pattern is anchored and both ignore case, so any name containing the word
            // matches. The right pattern is tried first, so a name containing both words becomes a
            // ring.
            Regex rightRegex = new Regex(@"right\d*", options);
            Regex leftRegex = new Regex(@"left\d*", options);
            List<Control> leftButtons = new List<Control>();
            List<Control> others = new List<Control>();
            List<Control> ringControls = new List<Control>();

            foreach (Control control in window.Controls)
            {
                if (string.IsNullOrEmpty(control.Name))
                    continue;

                if (rightRegex.Match(control.Name).Success)
                {
                    MagicRing ring = new MagicRing();
                    ring.ButtonRight = control;
                    _rings.Add(ring);
                    Button button = control as Button;
                    if (button != null)
                        button.Click += RightButtonClick;
                }
                else if (leftRegex.Match(control.Name).Success)
                {
                    leftButtons.Add(control);
                    Button button = control as Button;
                    if (button != null)
                        button.Click += LeftButtonClick;
                }
                else
                    others.Add(control);
            }

            // With unequal counts the rings keep only their right buttons, and no diamonds or
            // scramble are set up, though the click handlers are already attached.
            if (_rings.Count != leftButtons.Count)
                return;

            // Pairing is greedy in ring order: each ring takes the closest remaining left button,
            // measured between screen-rectangle centres, and removes it so no two rings share one.
            foreach (MagicRing ring in _rings)
            {
                // Левая кнопка кольца - ближайшая к правой
                Rect rightRect = ring.ButtonRight.GetScreenRectangle();
                Vec2 rightCenter = (rightRect.Minimum + rightRect.Maximum) * 0.5f;
                int nearest = -1;
                float nearestDistance = float.MaxValue;
                for (int i = 0; i < leftButtons.Count; i++)
                {
                    Rect leftRect = leftButtons[i].GetScreenRectangle();
                    Vec2 leftCenter = (leftRect.Minimum + leftRect.Maximum) * 0.5f;
                    float distance = (rightCenter - leftCenter).LengthSqr();
                    if (nearestDistance > distance)
                    {
                        nearest = i;
                        nearestDistance = distance;
                    }
                }

                if (nearest < 0 || nearest >= leftButtons.Count)
                    continue;

                ring.ButtonLeft = leftButtons[nearest];
                leftButtons.RemoveAt(nearest);

                // Кнопки кольца - ближайшие к центру кольца
                Dictionary<float, Control> byDistance = new Dictionary<float, Control>();
                // others is never reduced, so a diamond near two ring centres can be chosen by
                // both rings, which later makes it a shared position. sorted keeps distances
                // ascending by insertion.
                List<float> sorted = new List<float>();
                Regex diamondRegex = new Regex(@"(Red|Green|Blue|Yellow)+\d*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                foreach (Control control in others)
                {
                    if (!diamondRegex.Match(control.Name).Success)
                        continue;

                    Rect rect = control.GetScreenRectangle();
                    Vec2 controlCenter = (rect.Minimum + rect.Maximum) * 0.5f;
                    float distance = (controlCenter - ring.Center).Length();
                    // Distances are dictionary keys, so an exact tie is nudged until unique: two
                    // diamonds both 40 away are stored as 40 and 40.00001.
                    while (byDistance.ContainsKey(distance))
                        distance += 1e-05f;
                    byDistance[distance] = control;

                    int index = -1;
                    for (int j = 0; j < sorted.Count; j++)
                    {
                        if (distance < sorted[j])
                        {
                            index = j;
                            break;
                        }
                    }
                    if (index < 0)
                        sorted.Add(distance);
                    else
                        sorted.Insert(index, distance);
                }

                if (sorted.Count >= NumDimondsInRing)
                {
                    for (int j = 0; j < NumDimondsInRing; j++)
                    {
                        if (byDistance.ContainsKey(sorted[j]))
                            ringControls.Add(byDistance[sorted[j]]);
                    }
                }

                ring.VerifyControls(ringControls);
                ringControls.Clear();
            }

            // Runs only after every ring has been through VerifyControls, because sharing is found
            // by comparing the rings' control positions. Each unordered pair is visited once and
            // both sides are updated.
            for (int i = 0; i < _rings.Count - 1; i++)
                for (int j = i + 1; j < _rings.Count; j++)
                    _rings[i].InitSharedPositions(_rings[j]);

            GeneratePuzzle();
        }

        /// <summary>
        /// A click is ignored while any ring is turning, since rings share diamonds. Right passes
        /// clockWise false and left passes true, each over 0.5 seconds.
        /// </summary>
        private void RightButtonClick(Button sender)
        {
            MagicRing clicked = null;
            bool idle = true;
            foreach (MagicRing ring in _rings)
            {
                if (ring.ButtonRight == sender)
                    clicked = ring;
                idle &= !ring.IsRotating;
            }
            if (idle && clicked != null)
                clicked.Rotate(0.5f, false);
        }

        private void LeftButtonClick(Button sender)
        {
            MagicRing clicked = null;
            bool idle = true;
            foreach (MagicRing ring in _rings)
            {
                if (ring.ButtonLeft == sender)
                    clicked = ring;
                idle &= !ring.IsRotating;
            }
            if (idle && clicked != null)
                clicked.Rotate(0.5f, true);
        }

        /// <summary>
        /// ring.OnTick returns true only on the tick a turn finishes, so completion is tested once
        /// per finished turn.
        /// </summary>
        protected override void OnTick(float delta)
        {
            base.OnTick(delta);
            bool rotated = false;
            foreach (MagicRing ring in _rings)
                rotated |= ring.OnTick(delta);
            if (rotated)
                TestForComplite();
        }

        /// <summary>
        /// Each ring, last to first, gets 1 to 4 turns (Next excludes 5) in one random direction.
        /// Zero duration with a positive delta sends OnTick straight to its finishing branch. Each
        /// turn therefore snaps the diamonds and updates neighbours with no animation and no
        /// division by zero.
        /// </summary>
        private void GeneratePuzzle()
        {
            int ringIndex = _rings.Count;
            Random random = new Random();
            while (ringIndex-- > 0)
            {
                int turns = random.Next(1, 5);
                bool clockWise = random.Next(2) == 1;
                while (turns-- > 0)
                {
                    _rings[ringIndex].Rotate(0f, clockWise);
                    _rings[ringIndex].OnTick(0.0001f);
                }
            }
        }

        /// <summary>
        /// A ring holding no controls counts as complete.
        /// </summary>
        protected bool TestForComplite()
        {
            bool complete = true;
            foreach (MagicRing ring in _rings)
                complete &= ring.TestForComplete();
            if (complete)
                PuzzleComplete();
            return complete;
        }

        public class RingChunk
        {
            protected Vec2 _direction = new Vec2(0,0);
            protected float _length;

            public float Length
            {
                get { return _length; }
                set { _length = value; }
            }

            public Vec2 Direction
            {
                get { return _direction; }
                set { _direction = value; }
            }

            /// <summary>
            /// Normalize's result is what VerifyControls stores as Length. OnTick moves a diamond
            /// by Direction times Length times the turn's progress.
            /// </summary>
            public float SetDirection(Vec2 direction)
            {
                _direction = direction;
                return _direction.Normalize();
            }
        }

        /// <summary>
        /// VerifyControls must run first to record positions, slot order and steps.
        /// InitSharedPositions then links rings holding the same positions, and Rotate starts a
        /// turn that OnTick animates and completes.
        /// </summary>
        public class MagicRing
        {
            /// <summary>
            /// _positions is the solution: each starting position mapped to its control's name,
            /// lowercased and with digits removed. _controls maps each position to the control
            /// currently there and is rebuilt after every turn.
            /// </summary>
            private Dictionary<Vec2, string> _positions = new Dictionary<Vec2, string>();
            private List<Vec2> _order = new List<Vec2>();
            private List<RingChunk> _orderChunks = new List<RingChunk>();
            private List<Vec2> _sharedPositions = new List<Vec2>();
            private List<MagicRing> _neigbourRings = new List<MagicRing>();
            private Dictionary<Vec2, Control> _controls = new Dictionary<Vec2, Control>();
            private float[] _rotateTime = new float[2];
            private Control _buttonLeft, _buttonRight;
            private bool? _clockWise;
            private Vec2? _center = null;

            public Control ButtonLeft
            {
                get { return _buttonLeft; }
                set { _buttonLeft = value; }
            }

            public Control ButtonRight
            {
                get { return _buttonRight; }
                set { _buttonRight = value; }
            }

            public Vec2 Center
            {
                get
                {
                    // Centre of the rectangle enclosing both buttons, cached on first read. Both
                    // buttons must be set before that read, and later layout changes are ignored.
                    if(!_center.HasValue)
                    {
                        Rect r1 = ButtonLeft.GetScreenRectangle();
                        Rect r2 = ButtonRight.GetScreenRectangle();
                        Vec2 min = new Vec2(
                                        r1.Minimum.X < r2.Minimum.X ? r1.Minimum.X : r2.Minimum.X, 
                                        r1.Minimum.Y < r2.Minimum.Y ? r1.Minimum.Y : r2.Minimum.Y);
                        Vec2 max = new Vec2(
                                        r1.Maximum.X > r2.Maximum.X ? r1.Maximum.X : r2.Maximum.X, 
                                        r1.Maximum.Y > r2.Maximum.Y ? r1.Maximum.Y : r2.Maximum.Y);
                        _center = (min + max) * 0.5f;
                    }
                    return _center.GetValueOrDefault(new Vec2(0,0));
                }
            }

            public void VerifyControls(List<Control> controls)
            {
			    _neigbourRings.Clear();
			    _sharedPositions.Clear();
			    _order.Clear();
			    _positions.Clear();

				// Извлечение позиций кнопок, проверка кнопок, инициализация неизменяемых данных
			    if(controls != null && controls.Count == NumDimondsInRing)
                {
					Vec2? center = null;
					foreach (Control control in controls)
				    {
					    if (!center.HasValue)
						    center = control.Position.Value;
					    else
						    center += control.Position.Value;
					    // A control named Red3 records "red" here. A second control at the same
					    // position would overwrite the first.
					    _positions[control.Position.Value] = Regex.Replace(control.Name, @"\d*", string.Empty).ToLower();
					    _controls[control.Position.Value] = control;
				    }
				    // middle, the average of the six positions, is the pivot for the angular walk
				    // that starts at the first control.
				    Vec2 middle = center.GetValueOrDefault() / NumDimondsInRing;
				    _order.Add(controls[0].Position.Value);
				    Dictionary<Vec2, Control> map = new Dictionary<Vec2, Control>();
				    map.Add(controls[0].Position.Value, controls[0]);
				    Vec2 next = controls[0].Position.Value;
				    Vec2 dir = (next - middle).GetNormalize();

				    // Each step adds the unvisited diamond that passes both sign checks and has
				    // the smallest cosine to the current direction. With six evenly spaced
				    // diamonds the neighbour at 60 degrees has cosine 0.5, while the one at 120
				    // degrees has a negative cosine and is rejected. Each step therefore reaches
				    // the adjacent diamond on the side the cross-product check allows.
				    while (_order.Count < NumDimondsInRing)
				    {
					    Vec2? ndir = null;
					    Control minc = null;
					    float mind = float.MaxValue;
					    foreach (Control control in controls)
					    {
						    if (!map.ContainsKey(control.Position.Value))
						    {
							    Vec2 ldir = (control.Position.Value - middle).GetNormalize();
							    // Вычисление косинуса и синуса между векторами для определения угла
							    float angdp = Vec2.Dot(ldir, dir);
							    Vec2 angcr = Vec2.Cross(ldir, dir);
							    //Поиск кнопки, что находится как можно ближе к даной точке
							    if (angdp < mind || !ndir.HasValue)
								    if (angdp > 0 && angcr.X > 0)
								    {
									    ndir = ldir;
									    minc = control;
									    mind = angdp;
								    }
						    }
					    }
					    if (minc != null)
					    {
						    _order.Add(minc.Position.Value);
						    map.Add(minc.Position.Value, minc);
						    minc.Text = minc.Name;
						    dir = ndir.Value;
					    }
				    }

				    // The loop builds chunks for i = 1..5, then resets i so a final pass with i =
				    // 0 adds the step from the last slot back to slot 0 and returns. As a result,
				    // _orderChunks[k] is the step from slot k to slot k+1.
				    next = _order[0];
				    for (int i = 1; i < _order.Count; i++)
				    {
					    RingChunk chunk = new RingChunk();
					    chunk.Length = chunk.SetDirection(_order[i] - next);
					    next = _order[i];
					    _orderChunks.Add(chunk);
					    if (i + 1 == _order.Count)
						    i = -1;
					    else if (i == 0)
						    return;
				    }
			    }
            }

            /// <summary>
            /// Each common position is added to both rings' shared lists, and each ring is
            /// registered as the other's neighbour once.
            /// </summary>
            public void InitSharedPositions(MagicRing mr)
            {
			    List<Vec2> sharedPos = new List<Vec2>();
			    foreach (Vec2 pos in mr._controls.Keys)
			    {
				    if (_controls.ContainsKey(pos))
					    sharedPos.Add(pos);
			    }

			    if (sharedPos.Count > 0)
			    {
				    AddSharedPositions(sharedPos);

				    if (_neigbourRings.FindIndex(m => m == mr) < 0)
					    _neigbourRings.Add(mr);

				    mr.AddSharedPositions(sharedPos);

				    if (mr._neigbourRings.FindIndex(m => m == this) < 0)
					    mr._neigbourRings.Add(this);
			    }
            }

            public bool AddSharedPositions(List<Vec2> positions)
            {
			    if (positions != null && positions.Count > 0)
			    {
				    bool added = false;
				    foreach (Vec2 pt in positions)
				    {
					    if (_sharedPositions.FindIndex(p => p == pt) < 0)
					    {
						    _sharedPositions.Add(pt);
						    added = true;
					    }
				    }
				    return added;
			    }
			    return false;
            }

            /// <summary>
            /// Progress is elapsed/duration: 0.25 s into a 0.5 s turn moves each diamond halfway to
            /// the next slot (clockWise true) or the previous slot (false). The method returns true
            /// only on the finishing tick.
            /// </summary>
            public bool OnTick(float delta)
            {
                if (_clockWise.HasValue)
                {
                    _rotateTime[0] += delta;
	                bool fineshRotate = false;
	                // Clamping, and snapping to exact _order entries on finish, keeps positions
	                // equal to the Vec2 dictionary keys later lookups depend on.
	                if (_rotateTime[0] > _rotateTime[1])
	                {
		                _rotateTime[0] = _rotateTime[1];
		                fineshRotate = true;
	                }
	                // Передвигаем кнопки от исходного положения в сторону движения вращения
	                for (int i = 0; i < _order.Count; i++)
	                {
		                Vec2 order = _order[i];
		                if (_clockWise.GetValueOrDefault())
		                {
			                if (fineshRotate)
			                {
				                int index = i + 1;
				                if (index == _order.Count)
					                index = 0;
				                order = _order[index];
			                }
			                else
				                order += _rotateTime[0] / _rotateTime[1] * _orderChunks[i].Length * _orderChunks[i].Direction;
		                }
		                else
		                {
			                // Moving backward uses the step that leads from the previous slot into
			                // this one and subtracts it. Slot 0 wraps to the last slot.
			                int index = i - 1;
			                if (index < 0)
				                index = _order.Count - 1;
			                if (fineshRotate)
				                order = _order[index];
			                else
				                order -= _rotateTime[0] / _rotateTime[1] * _orderChunks[index].Length * _orderChunks[index].Direction;
		                }

		                // During a turn _controls is still keyed by the starting positions, so
		                // _order[i] finds the diamond that began in slot i.
		                Control owner = null;
		                // Перемещаем кнопки в позиции, вычисленные в текущем времени вращения
		                if (_controls.TryGetValue(_order[i], out owner))
			                owner.Position = new Control.ScaleValue(owner.Position.Type, order);
	                }

	                // Завершили вращения - поставили кнопки на правильные места
	                if (fineshRotate)
	                {
                        // The controls are copied out so the map can be cleared and refilled by
                        // each control's new position. Clearing _clockWise afterwards lets Rotate
                        // accept the next turn.
                        Control[] controls = new Control[_controls.Count];
		                _controls.Values.CopyTo(controls, 0);
                        // Очищаем хранит
		                _controls.Clear();
		                // Задаём новое расположения на координатной плоскости кнопок
		                for (int i = 0; i < controls.Length; i++)
			                _controls[controls[i].Position.Value] = controls[i];
		                // После вращение, соседние кольца также должны поменять кнопки, что попали в область общую для соседних колец
		                UpdateNeigbours();
		                _clockWise = null;
		                return true;
	                }
                }
                return false;
            }

            public void Rotate(float time, bool clockWise)
            {
                if (!IsRotating)
                {
                    _rotateTime[0] = 0;
                    _rotateTime[1] = time;
                    _clockWise = clockWise;
                }
            }

            public bool IsRotating
            {
                get { return _clockWise.HasValue; }
            }

            /// <summary>
            /// Pushes every control now at a shared position to all neighbour rings. A neighbour's
            /// ChangeControl ignores positions it does not hold, so it never gains new ones.
            /// </summary>
            protected void UpdateNeigbours()
            {
                foreach (Vec2 pt in _controls.Keys)
                {
	                // Кнопка должна быть храниться в списке общих
	                int index = _sharedPositions.FindIndex(p => p == pt);
	                if (index > -1)
		                // Обход и обновление кольца, что также хранит общею кнопку
		                foreach (MagicRing mr in _neigbourRings)
			                mr.ChangeControl(pt, _controls[pt]);
                }
            }

            public void ChangeControl(Vec2 pt, Control c)
            {
                //Обновление кнопки в общей позиции
	            int index = _sharedPositions.FindIndex(p => p == pt) ;
                if (index > -1 && _controls.ContainsKey(pt))
		            _controls[pt] = c;
            }

            /// <summary>
            /// Compares each current control's name, digits removed and case ignored, with the
            /// colour recorded at that position. Blue2 passes where a blue diamond started, and any
            /// position missing from _positions fails the ring.
            /// </summary>
            public bool TestForComplete()
            {
				bool complite = true;
				foreach (Vec2 pt in _controls.Keys)
				{
					string test;
					if (_positions.TryGetValue(pt, out test))
					{
						if (String.Compare(Regex.Replace(_controls[pt].Name, @"\d*", string.Empty), test, true) == 0)
							continue;
						complite = false;
						break;
					}
					complite = false;
					break;
				}
				return complite;
            }
        }
    }
}
