/*
 * Runs a balance-scale puzzle: six weights are dragged from their starting spots and dropped on
 * the seif control, whose middle and right regions place them on the left or right pan. While both
 * pans are empty the scale swings between the angle limits; otherwise it turns toward an angle set
 * by the difference of the pan sums. Each tick rotates the beam, both pans and every placed weight
 * around one pivot. Completion needs all six weights on the pans with equal sums, and fires when
 * the moving angle reaches that balanced target.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Engine;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.UISystem;
using UI = Engine.UISystem;
using GameCommon;
namespace Game
{
	public class VesiWindow : PuzzleTemplate
	{
		#region Data
		
		const float _speed = 10;
		const float _angleLimit = 20;
		const float _weightCoeff = 1.25f;

		ControlEx _vesi;
		ControlEx _chasha1;
		ControlEx _chasha2;
		Control _seif;

		/// <summary>
		/// The digits in each name are the weight's value, read back by TestWeigths.
		/// </summary>
		string[] _giriNames = {
			"g1", "g2", "g3", "g4", "g5", "g7"
		};

		ControlEx[] _giri;
		ControlEx[] _giriLeft;
		ControlEx[] _giriRight;
		Dictionary<ControlEx, Vec2> _giriPositions = new Dictionary<ControlEx, Vec2>();

		ControlDragData _dragData = new ControlDragData();

		bool _completePuzzle = false;

		float _angle;
		float _speedDir = _speed;

		#endregion

		public VesiWindow()
		{
			this.closeOnResize = true;

			this.resourceName = "Gui\\MyGUI\\VesiPuzzle.gui";

			// A positive draw is replaced by 0 with the direction reversed, so the swing starts at
			// 0 moving down; otherwise it starts at the drawn negative angle moving up.
			_angle = Utilites.GetRandomNumber(-_angleLimit, _angleLimit);
			if(_angle > 0)
			{
				_speedDir = -_speedDir;
				_angle = 0;
			}

		}

		protected override void OnAttach()
		{
			base.OnAttach();

			_vesi = window.Controls["ves2"] as ControlEx;
			_chasha1 = window.Controls["chasha1"] as ControlEx;
			_chasha2 = window.Controls["chasha2"] as ControlEx;
			_seif = window.Controls["seif"];

			_giri = new ControlEx[_giriNames.Length];
			// Each pan gets half the weights as slots: 6 >> 1 = 3.
			_giriLeft = new ControlEx[_giriNames.Length >> 1];
			_giriRight = new ControlEx[_giriNames.Length >> 1];

			for(int i = 0; i < _giriNames.Length; i++)
			{
				_giri[i] = window.Controls[_giriNames[i]] as ControlEx;
				_giri[i].MouseUp += OnMouseUp;
				_giri[i].MouseDown += OnMouseDown;
			}

			_completePuzzle = false;

		}

		#region puzzle state functions
		bool TestWeigths(out float angle)
		{
			angle = 0;

			int wL = 0;
			int wR = 0;
			int w;

			int count = 0;

			Regex regex = new Regex(@"([\d]+)", RegexOptions.Compiled);

			Match m;

			for(int i = 0; i < _giriLeft.Length; i++)
			{
				if(_giriLeft[i] != null)
				{
					m = regex.Match(_giriLeft[i].Name);
					if(m.Success && int.TryParse(m.Value, out w))
					{
						wL += w;
						count++;
					}
				}

				if(_giriRight[i] != null)
				{
					m = regex.Match(_giriRight[i].Name);
					if(m.Success && int.TryParse(m.Value, out w))
					{
						wR += w;
						count++;
					}
				}
			}

			if(count > 0)
			{
				// Example: left g7 and right g3 give (3 - 7) * 1.25 = -5. With all six placed,
				// g1+g3+g7 against g2+g4+g5 is 11 against 11, angle 0, so the puzzle is marked
				// complete.
				angle = (wR - wL) * _weightCoeff;

				if(angle == 0 && count == 6)
					_completePuzzle = true;
				else
					_completePuzzle = false;

				return true;
			}

			// No weights on either pan: OnTick falls back to free swinging.
			return false;
		}
		#endregion

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

			if(!enabled)
				return;

			float targetAngle;
			if(!TestWeigths(out targetAngle))
			{
				_angle += _speedDir * delta;

				// At 19.5 with rate 10 and delta 0.1 the angle reaches 20.5, is clamped to 20 and
				// the direction reverses.
				if(Math.Abs(_angle) >= _angleLimit)
				{
					_angle = _angle < 0 ? -_angleLimit : _angleLimit;
					_speedDir = -_speedDir;
				}
			}
			else
			{
				if(_angle > targetAngle)
				{
					_angle -= _speed * delta;
					// Completion is checked only when a step crosses the target and the angle
					// snaps to it; an angle already equal to the target moves in neither branch.
					if(_angle < targetAngle)
					{
						if(_completePuzzle)
						{
							HideGiri();
							PuzzleComplete();
						}
						_angle = targetAngle;
					}
				}
				else if(_angle < targetAngle)
				{
					_angle += _speed * delta;
					if(_angle > targetAngle)
					{
						if(_completePuzzle)
						{
							HideGiri();
							PuzzleComplete();
						}
						_angle = targetAngle;
					}
				}
			}

			Rect rect = _vesi.GetScreenRectangle();
			// Pivot is the beam's center moved down by 30% of its height: a rect from 0.2 to 0.6
			// gives 0.4 + 0.12 = 0.52.
			Vec2 center = ((rect.Minimum + rect.Maximum) * 0.5f) + new Vec2(0, rect.GetSize().Y * 0.3f);

			_vesi.Rotate(_angle, center);
			_chasha1.Rotate(_angle, center);
			_chasha2.Rotate(_angle, center);
			for(int i = 0; i < _giriLeft.Length; i++)
			{
				if(_giriLeft[i] != null)
				{
					_giriLeft[i].Rotate(_angle, center);
				}

				if(_giriRight[i] != null)
				{
					_giriRight[i].Rotate(_angle, center);
				}
			}
		}

		/// <summary>
		/// Resets every weight, the beam and both pans to angle 0 and hides the weights; used on
		/// completion and on close.
		/// </summary>
		private void HideGiri()
		{
			Vec2 center = new Vec2(0, 0);
			for(int i = 0; i < _giri.Length; i++)
			{
				if(_giri[i] != null)
				{
					_giri[i].Rotate(0, center);
					_giri[i].Visible = false;
				}
			}
			_vesi.Rotate(0, center);
			_chasha1.Rotate(0, center);
			_chasha2.Rotate(0, center);
		}


		#region drag n drop data
		public class ControlDragData
		{
			public ControlEx Control { get; set; }
			Vec2 Offset { get; set; }
			Vec2 OldPosition { get; set; }

			public void DragStart(ControlEx ctrl, Vec2 oldPosition)
			{
				Control = ctrl;
				OldPosition = oldPosition;
				if(Control != null)
				{
					// Offset between control and pointer keeps the grab point under the cursor
					// during Drag.
					Offset = Control.GetScreenPosition() - EngineApp.Instance.MousePosition;
				}
			}

			public void Drag()
			{
				if(Control != null)
				{
					Vec2 newPos = Offset + EngineApp.Instance.MousePosition;
					Control.Position = new UI.Control.ScaleValue(UI.Control.ScaleType.HorzByScreenVertByScreen, newPos);
				}
			}

			public void DragStop(bool restore)
			{
				if(Control != null)
				{
					if(restore)
					{
						Control.Position = new UI.Control.ScaleValue(UI.Control.ScaleType.HorzByScreenVertByScreen, OldPosition);
					}
				}
				Control = null;
			}
		}
		#endregion

		#region mouse callb
		protected void OnMouseDown(Control sender, EMouseButtons button)
		{
			ControlEx ctrl = sender as ControlEx;
			if(ctrl != null)
			{
				Rect rect = ctrl.GetScreenRectangle();

				Vec2 pos;
				// Only weights with a start position recorded by Shown can be dragged.
				if(rect.IsContainsPoint(EngineApp.Instance.MousePosition) && _giriPositions.TryGetValue(ctrl, out pos))
				{
					RemoveFromChasha(ctrl);
					// Any drag still in progress is ended and its weight restored before the new
					// one starts; the start position from Shown becomes the restore point.
					RemoveFromChasha(_dragData.Control);
					_dragData.DragStop(true);

					_dragData.DragStart(ctrl, pos);
				}
			}
		}

		protected void OnMouseUp(Control sender, EMouseButtons button)
		{
			ControlEx ctrl = sender as ControlEx;

			if(ctrl != null && _dragData.Control != null && _dragData.Control == ctrl)
			{
				Rect seifRect = _seif.GetScreenRectangle();
				// Drop position is the weight's top-left corner, not the pointer.
				Vec2 mouse = _dragData.Control.GetScreenPosition();
				if(seifRect.IsContainsPoint(mouse))
				{
					Rect rect = new Rect(seifRect);
					// Seif is split by width into 25%, 37.5% and 37.5%: for left 0.3 and width 0.4
					// the bands are 0.3–0.4, 0.4–0.55 and 0.55–0.7.
					rect.Right = seifRect.Left + (seifRect.Size.X * 0.25f);

					Rect rect2 = new Rect(seifRect);
					rect2.Left = seifRect.Left + (seifRect.Size.X * 0.25f);
					rect2.Right = rect2.Left + (seifRect.Size.X * 0.375f);

					Rect rect3 = new Rect(seifRect);
					rect3.Left = seifRect.Left + (seifRect.Size.X * 0.625f);

					if(rect.IsContainsPoint(mouse))
					{
						//Lev
						_dragData.DragStop(true);
					}

					if(rect2.IsContainsPoint(mouse))
					{
						RemoveFromChasha(_dragData.Control);
						// Restoring first and then overwriting Position means a full pan leaves
						// the weight at its start spot.
						_dragData.DragStop(true);

						Rect chashaRect = _chasha1.GetScreenRectangle();

						Vec2 sz = chashaRect.GetSize();
						float szX = sz.X / 3;
						chashaRect.Right = chashaRect.Left + szX;
						// Each pan is cut into three slot bands; the weight goes to the first free
						// slot, raised above the pan top by 80% of its own height.
						for(int i = 0; i < _giriLeft.Length; i++)
						{
							if(_giriLeft[i] == null)
							{
								_giriLeft[i] = ctrl;
								_giriLeft[i].Position = new UI.Control.ScaleValue(UI.Control.ScaleType.HorzByScreenVertByScreen, new Vec2(((chashaRect.Minimum.X + chashaRect.Minimum.X) * 0.5f), chashaRect.Top - (ctrl.GetScreenSize().Y * 0.8f)));
								return;
							}

							chashaRect.Left = chashaRect.Right;
							chashaRect.Right = chashaRect.Left + szX;
						}

						_dragData.DragStop(true);
						return;
					}

					if(rect3.IsContainsPoint(mouse))
					{
						_dragData.DragStop(true);

						Rect chashaRect = _chasha2.GetScreenRectangle();

						Vec2 sz = chashaRect.GetSize();
						float szX = sz.X / 3;
						chashaRect.Right = chashaRect.Left + szX;
						for(int i = 0; i < _giriRight.Length; i++)
						{
							if(_giriRight[i] == null)
							{
								_giriRight[i] = ctrl;
								_giriRight[i].Position = new UI.Control.ScaleValue(UI.Control.ScaleType.HorzByScreenVertByScreen, new Vec2(((chashaRect.Minimum.X + chashaRect.Minimum.X) * 0.5f), chashaRect.Top - (ctrl.GetScreenSize().Y * 0.8f)));
								return;
							}

							chashaRect.Left = chashaRect.Right;
							chashaRect.Right = chashaRect.Left + szX;
						}

						_dragData.DragStop(true);
						return;
					}
				}
				else
				{
					// Dropping outside seif takes the weight off its pan and sends it back.
					RemoveFromChasha(_dragData.Control);
					_dragData.DragStop(true);
				}
			}
		}


		private void RemoveFromChasha(ControlEx control)
		{
			if(control != null)
			{
				for(int i = 0; i < _giriLeft.Length; i++)
				{
					if(_giriLeft[i] == control)
					{
						_giriLeft[i].Rotate(0, new Vec2(0, 0));
						_giriLeft[i] = null;
						return;
					}
					else if(_giriRight[i] == control)
					{
						_giriRight[i].Rotate(0, new Vec2(0, 0));
						_giriRight[i] = null;
						return;
					}
				}
			}
		}



		protected override void OnMouseMove()
		{
			_dragData.Drag();
			base.OnMouseMove();
		}

		protected override void Shown()
		{
			base.Shown();
			// Start positions are re-read each time the window is shown.
			_giriPositions.Clear();
			for(int i = 0; i < _giri.Length; i++)
			{
				if(_giri[i] != null)
				{
					_giriPositions[_giri[i]] = _giri[i].GetScreenPosition();
				}
			}
		}

		protected override void ClickClose(object sender)
		{
			HideGiri();
			base.ClickClose(sender);
		}
		#endregion
	}
}
