/*
 * A rotating-ring puzzle window in which each button named like "strelka" rotates the four nearest
 * coloured diamond controls around their centre. OnAttach collects rings and diamonds, gives each
 * ring its four closest diamonds, and QuaterRing.VerifyControls orders them around the centre and
 * records their starting colours as the solution. InitSharedPositions then links rings that share
 * diamond positions, and GeneratePuzzle scrambles the board with instant rotations. Clicks start a
 * timed rotation, and OnTick advances every ring. When a rotation finishes, the ring rekeys its
 * controls by position, pushes shared controls to its neighbours, and the window checks whether
 * every ring again matches its recorded colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Engine;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.SoundSystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.EntitySystem;

namespace Game
{
	public class SeifWindow : PuzzleTemplate
	{
		public class RingChunk
		{
			protected float _length;
			public float Length
			{
				get { return _length; }
				set { _length = value; }
			}
			protected Vec2 _direction = new Vec2(0,0);
			public Vec2 Direction
			{
				get { return _direction; }
				set { _direction = value; }
			}
			/// <summary>
			/// The direction field is normalized, and the value Normalize returns is what
			/// VerifyControls stores as Length. OnTick multiplies that Length by Direction to
			/// travel the segment.
			/// </summary>
			public float SetDirection(Vec2 direction)
			{
				_direction = direction;
				return _direction.Normalize();
			}
		}

		/// <summary>
		/// Holds one ring of diamonds. Its controls are keyed by current position, and the order
		/// list gives the cyclic path each diamond follows when the ring turns.
		/// </summary>
		public class QuaterRing
		{
			/// <summary>
			/// The solution: each starting position mapped to the lowercase diamond name with its
			/// digits removed, for example "Red12" becomes "red".
			/// </summary>
			Dictionary<Vec2, string> _positions = new Dictionary<Vec2,string>();
			/// <summary>
			/// Ring positions in rotation order. Each position moves to the next one when turning
			/// clockwise and to the previous one when turning counterclockwise.
			/// </summary>
			List<Vec2> _order = new List<Vec2>();
			/// <summary>
			/// Entry i is the segment from _order[i] to _order[i+1], wrapping from the last
			/// position back to the first.
			/// </summary>
			List<RingChunk> _orderChunks = new List<RingChunk>();
			List<Vec2> _sharedPositions = new List<Vec2>();
			List<QuaterRing> _neigbourRings = new List<QuaterRing>();

			/// <summary>
			/// Maps each current position to the control sitting there. It is rebuilt after every
			/// finished rotation and changed by neighbours at shared positions.
			/// </summary>
			Dictionary<Vec2, Control> _controls = new Dictionary<Vec2, Control>();

			private Control _button;
			public Control Button
			{
				get { return _button; }
				set { _button = value; }
			}

			public Vec2 Center
			{
				get 
				{
					if (Button != null)
						return Button.GetScreenRectangle().GetCenter();
					return new Vec2(0f, 0f);
				}
			}

			public void VerifyControls(List<Control> controls)
			{
				_neigbourRings.Clear();
				_sharedPositions.Clear();
				_order.Clear();
				_positions.Clear();
				// Only a list of exactly NumDimondsInRing controls is accepted. Otherwise every
				// list stays empty, and TestForComplete then reports true for this ring.
				if (controls != null && controls.Count == NumDimondsInRing)
				{
					Vec2? vecSum = null;
					foreach (Control c in controls)
					{
						if (!vecSum.HasValue)
							vecSum = c.Position.Value;
						else
						{
							vecSum += c.Position.Value;
						}
						_positions[c.Position.Value] = Regex.Replace(c.Name, @"\d*", string.Empty).ToLower();
						_controls[c.Position.Value] = c;
					}
					// The ring centre is the average of the four positions.
					Vec2 center = vecSum.GetValueOrDefault() / NumDimondsInRing;
					_order.Add(controls[0].Position.Value);
					{
						Dictionary<Vec2, Control> usedControls = new Dictionary<Vec2, Control>();
						usedControls.Add(controls[0].Position.Value, controls[0]);
						{
							Vec2 dir = controls[0].Position.Value;
							{
								Vec2 last = new Vec2(dir.X - center.X, dir.Y - center.Y);
								dir = last.GetNormalize();
								{
									{
										{
											// Starting from the first control, the next one chosen
											// is the unused control whose cross result has a
											// positive X and whose direction from the centre is
											// closest to perpendicular to the current one, meaning
											// the smallest absolute dot product. With four
											// diamonds on a square, this walks around the square
											// in one turning sense.
											while (_order.Count < NumDimondsInRing)
											{
												Vec2? matchedVec = null;
												Control matchedControl = null;
												float maxmatched = 1f;
												foreach (Control c in controls)
												{
													if (!usedControls.ContainsKey(c.Position.Value))
													{
														Vec2 nextdir = (c.Position.Value - center).GetNormalize();
														float dot = Vec2.Dot(nextdir, dir);
														Vec2 vecc = Vec2.Cross(nextdir, dir);
														if ((System.Math.Abs(dot) < System.Math.Abs(maxmatched)) || (!matchedVec.HasValue && vecc.X > 0.0))
														{
															if (vecc.X > 0f)
															{
																matchedVec = nextdir;
																matchedControl = c;
																maxmatched = dot;
															}
														}

													}
												}
												if (matchedControl != null)
												{
													_order.Add(matchedControl.Position.Value);
													usedControls.Add(matchedControl.Position.Value, matchedControl);
													dir = matchedVec.GetValueOrDefault();
												}
											}
											{
												Vec2 prev = _order[0];
												{
													{
														// Builds one segment per pair of positions in
														// _order. Setting i to -1 restarts at i=0 once,
														// adding the closing segment from the last position
														// to the first, and the i==0 branch then returns.
														// With 4 positions this makes exactly 4 chunks.
														for (int i = 1; i < _order.Count; ++i)
														{
															RingChunk chunk = new RingChunk();
															chunk.Length = chunk.SetDirection(_order[i] - prev);
															prev = _order[i];
															_orderChunks.Add(chunk);
															if (i + 1 == _order.Count)
															{
																//запихнуть в start
																i = -1;
															}
															else if (i == 0)
															{
																return;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			
			/// <summary>
			/// Positions present in both rings are recorded as shared on both sides, and each ring
			/// is added to the other's neighbour list only once.
			/// </summary>
			public void InitSharedPositions(QuaterRing mr)
			{
				List<Vec2> shared = new List<Vec2>();
				foreach (Vec2 pos in mr._controls.Keys)
				{
					if (_controls.ContainsKey(pos))
						shared.Add(pos);
				}
				if (shared.Count > 0)
				{
					AddSharedPositions(shared);
					if (_neigbourRings.FindIndex(m => m == mr) < 0)
						_neigbourRings.Add(mr);
					mr.AddSharedPositions(shared);
					if (mr._neigbourRings.FindIndex(m => m == this) < 0)
						mr._neigbourRings.Add(this);
				}
			}

			/// <summary>
			/// Adds only positions not already listed and returns whether anything new was added. A
			/// null or empty list returns false.
			/// </summary>
			public bool AddSharedPositions(List<Vec2> positions)
			{
				if (positions != null && positions.Count > 0)
				{
					bool any = false;
					foreach (Vec2 pos in positions)
					{
						if (_sharedPositions.FindIndex(
							pt => pt == pos) < 0)
						{
							_sharedPositions.Add(pos);
							any = true;
						}

					}
					return any;
				}
				return false;
			}

			//true - done
			public bool OnTick(float delta)
			{
				// _rotateTime holds elapsed and total time. Once elapsed passes total it is
				// clamped and the move is finished this tick.
				if (_clockWise.HasValue)
				{
					//крутим
					_rotateTime[0] += delta;
					bool done = false;
					if (_rotateTime[0] > _rotateTime[1])
					{
						_rotateTime[0] = _rotateTime[1];
						done = true;
					}

					for (int i = 0; i < _order.Count; ++i)
					{
						Vec2 newpos = _order[i];
						// While the rotation is running, a clockwise diamond moves the elapsed
						// fraction along its own chunk. For example, at 0.25 of 0.5 it sits
						// halfway to the next position. When the rotation is done it is placed
						// exactly on the next position.
						if (_clockWise.GetValueOrDefault(true))
						{
							if (done)
							{
								//последний кружок занял место первого
								int next = i + 1;
								if (next == _order.Count)
									next = 0;
								newpos = _order[next];
							}
							else
							{
								//двигаем по чанку
								newpos += (_rotateTime[0] / _rotateTime[1]) * _orderChunks[i].Length * _orderChunks[i].Direction;
							}
						}
						else
						{
							//counterclockwise
							int prev = i - 1;
							// Counterclockwise uses the previous index, wrapping from 0 to the
							// last, and moves backwards along that previous chunk toward
							// _order[prev].
							if (prev < 0)
								prev = _order.Count - 1;

							if (done)
							{
								//последний кружок занял место первого
								newpos = _order[prev];
							}
							else
							{
								//двигаем по чанку
								newpos -= (_rotateTime[0] / _rotateTime[1]) * _orderChunks[prev].Length * _orderChunks[prev].Direction;
							}
						}

						Control c = null;
						if (_controls.TryGetValue(_order[i], out c))
							c.Position = new Control.ScaleValue(c.Position.Type, newpos);
					}

					if (done)
					{
						//выставить сайты и крутилку в нул
						
						//отсортировать по позициям
						Control[] sorted = new Control[_controls.Count];
						// The controls have moved, so the dictionary is rebuilt keyed by their new
						// positions before neighbours are told about them.
						_controls.Values.CopyTo(sorted, 0);
						_controls.Clear();
						for (int i = 0; i < sorted.Count(); ++i)
						{
							_controls[sorted[i].Position.Value] = sorted[i];
						}

						//сказать соседям что поменялось его положение
						UpdateNeigbours();

						// Clearing the direction ends IsRotating, and returning true makes the
						// window test for completion.
						_clockWise = null;
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// A request is ignored while a rotation is running. A time of 0 makes the next OnTick
			/// finish at once.
			/// </summary>
			public void Rotate(float time, bool clockWise)
			{
				if (!IsRotating)
				{
					_rotateTime[0] = 0f;
					_rotateTime[1] = time;
					_clockWise = clockWise;
				}
			}

			public bool IsRotating
			{
				get { return _clockWise.HasValue; }
			}

			/// <summary>
			/// For every position this ring shares, each neighbour is handed the control now there,
			/// so both rings see the same diamond.
			/// </summary>
			protected void UpdateNeigbours()
			{
				foreach (Vec2 pt in _controls.Keys)
				{
					int i = _sharedPositions.FindIndex(p => p == pt);
					
					if (i > -1)
					{
						foreach (QuaterRing m in _neigbourRings)
						{
							m.ChangeControl(pt, _controls[pt]);
						}
					}
				}
			}

			/// <summary>
			/// The control is replaced only if the position is shared and already present here.
			/// </summary>
			public void ChangeControl(Vec2 pt, Control c)
			{
				int i = _sharedPositions.FindIndex(p => p == pt);
				if (i > -1 && _controls.ContainsKey(pt))
				{
					_controls[pt] = c;
				}
			}

			float[] _rotateTime = new float[2];
			bool? _clockWise = null;

			/// <summary>
			/// Completion requires every current position to have a recorded name that matches its
			/// control's name, case-insensitive and without digits. The first mismatch stops the
			/// check.
			/// </summary>
			public bool TestForComplete()
			{
				bool complite = true;
				string templ;
				foreach (Vec2 vec in _controls.Keys)
				{
					if (_positions.TryGetValue(vec, out templ))
					{
						if (string.Compare(Regex.Replace(_controls[vec].Name, @"\d*", string.Empty), templ, true) == 0)
						{
							continue;
						}
						else
						{
							complite = false;
							break;
						}
					}
					else
					{
						complite = false;
						break;
					}
				}
				return complite;
			}
		}
		public SeifWindow()
			: base()
		{
			resourceName = "Gui\\MyGUI\\SeifPuzzle.gui";
		}

		public SeifWindow(string a_resource)
			: base()
		{
			resourceName = a_resource;
		}

		protected const float RING_SPEED = 10f;
		public const int NumDimondsInRing = 4;
		
		List<QuaterRing> _rings = new List<QuaterRing>(); 
		
		protected override void OnAttach()
		{
			base.OnAttach();
			RegexOptions options = ((RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant));
			Regex ringRegex = new Regex(@"strelka\d*", options);
			List<Control> controls = new List<Control>();
			List<Control> controlsInRing = new List<Control>();
			// Only named controls are considered. Names containing "strelka" plus digits become
			// ring buttons, and all other controls are diamond candidates.
			foreach (Control c in window.Controls)
			{
				if (!string.IsNullOrEmpty(c.Name))
				{
					if (ringRegex.Match(c.Name).Success)
					{
						_rings.Add(new QuaterRing() { Button = c });
						Button ringButton = c as Button;
						if (ringButton != null)
						{
							// A left click rotates clockwise. The right and middle buttons are
							// handled on MouseUp and rotate counterclockwise.
							ringButton.Click += new Button.ClickDelegate(ButtonClick);
							ringButton.MouseUp += new Control.MouseButtonDelegate(ButtonMouseUp);
						}
					}
					else
					{
						controls.Add(c);
					}
				}
			}
			if (_rings.Count > 0)
			{
				foreach (QuaterRing ring in _rings)
				{
					Rect recr = ring.Button.GetScreenRectangle();
					Vec2 ringcenter = recr.GetCenter();

					Dictionary<Control, float> dist = new Dictionary<Control, float>();
					Dictionary<float, Control> fdist = new Dictionary<float, Control>();
					List<float> sortedDist = new List<float>();
					Regex diamondRegex = new Regex(@"(Red|Green|Blue)+\d*", (RegexOptions.IgnoreCase | RegexOptions.Compiled));
					foreach (Control c in controls)
					{
						if (diamondRegex.Match(c.Name).Success)
						{
							recr = c.GetScreenRectangle();
							Vec2 center = (recr.Minimum + recr.Maximum) * 0.5f;
							float d = (center - ring.Center).Length();
							// Equal distances are nudged by 0.00001 until unique, because fdist
							// uses the distance as its key.
							while (fdist.ContainsKey(d))
								d += 0.00001f;
							dist[c] = d;
							fdist[d] = c;
							int p = -1;
							// Insertion sort keeps sortedDist ascending, so the first entries are
							// the diamonds nearest this ring's button.
							for (int i = 0; i < sortedDist.Count; ++i)
							{
								if (d < sortedDist[i])
								{
									p = i;
									break;
								}
							}
							if (p < 0)
							{
								sortedDist.Add(d);
							}
							else
							{
								sortedDist.Insert(p, d);
							}
						}
					}

					List<Control> ringControls = new List<Control>();
					// Fewer than NumDimondsInRing diamonds gives an empty list, which
					// VerifyControls then rejects.
					if (sortedDist.Count >= NumDimondsInRing)
					{
						for (int i = 0; i < NumDimondsInRing; ++i)
						{
							if (fdist.ContainsKey(sortedDist[i]))
								ringControls.Add(fdist[sortedDist[i]]);
						}
					}
					ring.VerifyControls(ringControls);
					ringControls.Clear();
					
				}
				// Each unordered pair of rings is linked once, since r always starts after l.
				for (int l = 0; l < _rings.Count - 1; ++l)
				{
					for (int r = l + 1; r < _rings.Count; ++r)
					{
						_rings[l].InitSharedPositions(_rings[r]);
					}
				}

				GeneratePuzzle();
			}
		}

		void ButtonMouseUp(Control sender, EMouseButtons button)
		{
			// Counterclockwise rotation happens only if the button is released while the mouse is
			// still over it.
			if (sender.GetScreenRectangle().IsContainsPoint(EngineApp.Instance.MousePosition))
			{
				Button btn = sender as Button;
				if (btn != null)
				{
					if (button == EMouseButtons.Right || button == EMouseButtons.Middle)
					{
						DoRotate(btn, false);
					}
				}
			}
		}

		void ButtonClick(Button sender)
		{
			DoRotate(sender, true);
		}

		void DoRotate(Button sender, bool clockWise)
		{
			QuaterRing rotatable = null;
			bool newRotate = true;
			foreach (QuaterRing m in _rings)
			{
				if (m.Button == sender)
				{
					rotatable = m;
				}
				// A new rotation starts only when no ring is turning, because rings can share
				// diamonds.
				newRotate &= !m.IsRotating;
			}
			if (newRotate && rotatable != null)
			{
				rotatable.Rotate(0.5f, clockWise);
			}
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);
			bool doneSmth = false;
			foreach (QuaterRing m in _rings)
			{
				doneSmth |= m.OnTick(delta);
			}
			if (doneSmth)
				TestForComplite();
		}

		/// <summary>
		/// Rings are scrambled from the last to the first. Each gets 1 or 2 instant quarter turns
		/// (Next(1,3) returns 1 or 2) in one random direction, and each turn is completed right
		/// away by a tiny OnTick.
		/// </summary>
		private void GeneratePuzzle()
		{
			int index = _rings.Count;
			Random rnd = new Random();
			while (index-- > 0)
			{
				int number = rnd.Next(1, 3);
				bool rotateTo = rnd.Next(2) == 1;
				while (number-- > 0)
				{
					_rings[index].Rotate(0f, rotateTo);
					_rings[index].OnTick(0.0001f);
				}
			}
		}

		/// <summary>
		/// Every ring must match its recorded layout before PuzzleComplete is called.
		/// </summary>
		protected bool TestForComplite()
		{
			bool complite = true;
			foreach(QuaterRing m in _rings) 
			{
				complite &= m.TestForComplete();
			}
			if (complite) 
			{
				PuzzleComplete();
			}
			return complite;
		}
	}
}
