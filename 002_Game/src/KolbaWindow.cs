/*
 * Runs a slot-ordering puzzle of seven colored buttons. The player clicks a button to pick it up,
 * it follows the cursor, and a second click over another slot drops it there. _order maps each
 * slot to a button index, and Shown reads the slot positions, rectangles and gaps from the layout,
 * so Shown must run before any drag. FreePlace queues the slots between source and target, and
 * OnTick slides them one slot over MOVE_TIME and then rotates _order. ResetMoving settles the
 * dragged button and checks whether the order is back to 0 through 6.
 */
using Engine;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Renderer;
using System;
using System.Collections.Generic;
using System.IO;

namespace Game
{
	public class KolbaWindow : PuzzleTemplate
	{
		private const string BUTTON_NAME = "Kolba";
		/// <summary>
		/// Indexed by button index; its length sizes every per-button and per-slot array below.
		/// </summary>
		private static string[] _textureNames = new string[] { "Red", "Orange", "Yellow", "Green", "Blue", "Siniy", "Fiolet" };
		private const string SELECT_BUTTON_POSTFIX = "-select";

		/// <summary>
		/// _order[slot] is the button shown in that slot; the identity order 0..6 counts as solved.
		/// </summary>
		private List<int> _order = new List<int>(new int[] { 0, 1, 2, 3, 4, 5, 6 });
		Button[] _buttons = new Button[_textureNames.Length];
		Vec2[] _buttonPositions = new Vec2[_textureNames.Length];
		/// <summary>
		/// Gap from slot i to slot i+1, so there is one fewer gap than slots.
		/// </summary>
		Vec2[] _buttonDistancies = new Vec2[_textureNames.Length - 1];
		Rect[] _buttonRects = new Rect[_textureNames.Length];

		Vec2 _offsetVal;

		private const float MOVE_TIME = 0.2f;
		/// <summary>
		/// A contiguous ascending run of slot indexes that includes the dragged slot; -1 in
		/// _moveDirection shifts them toward lower slots, +1 toward higher.
		/// </summary>
		List<int> _buttonsToMove = new List<int>();
		int _moveDirection;
		private float _moveTime;

		/// <summary>
		/// Slot index of the picked-up button, or -1 when nothing is held.
		/// </summary>
		private int _indexDragButton = -1;

		public KolbaWindow()
			: base()
		{
			closeOnResize = true;
			resourceName = @"Gui\MyGUI\KolbaPuzzle.gui";
			GenerateOrder();
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			GenerateOrder();

			HiddenObjectGameWindow gw = GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>();
			if (gw != null)
			{
				for (int i = 0; i < _order.Count; i++)
				{
					// Button i is found by the name Kolba{i}, and its hover texture uses the same
					// color name plus SELECT_BUTTON_POSTFIX.
					Control control = window.Controls[string.Format("Kolba{0}", i)];
					if (control != null)
					{
						_buttons[i] = control as Button;

						if (_buttons[i] != null)
						{
							_buttons[i].BackTexture = TextureManager.Instance.Load(Path.ChangeExtension(@"Gui\MyGUI\Kolba\" + _textureNames[i], "png"), Texture.Type.Type2D, 0);
							_buttons[i].OverControl.BackTexture = TextureManager.Instance.Load(Path.ChangeExtension(@"Gui\MyGUI\Kolba\" + _textureNames[i] + SELECT_BUTTON_POSTFIX, "png"), Texture.Type.Type2D, 0);

							_buttonPositions[i] = _buttons[i].GetScreenPosition();
						}

						control.MouseUp += OnMouseUp;
					}
				}
			}
		}

		protected override void OnDetach()
		{
			ResetMoving();

			base.OnDetach();
		}

		protected override void ClickClose(object sender)
		{
			for (int i = 0; i < _buttons.Length; i++)
			{
				if (_buttons[i] != null)
				{
					_buttons[i].Visible = false;
				}
			}

			base.ClickClose(sender);
		}


		protected override void Shown()
		{
			for (int i = 0; i < _buttons.Length; i++)
			{
				if (_buttons[i] != null)
				{
					// Captured before buttons are repositioned, so these values describe the
					// layout's slots rather than the shuffled buttons.
					_buttonRects[i] = _buttons[i].GetScreenRectangle();

					_buttonPositions[i] = _buttons[i].GetScreenPosition();
					if (i > 0)
					{
						_buttonDistancies[i - 1] = _buttonPositions[i] - _buttonPositions[i - 1];
					}
				}
			}

			for (int i = 0; i < _order.Count; i++)
			{
				if (_buttons[_order[i]] != null)
				{
					// Button _order[i] is placed in slot i.
					_buttons[_order[i]].Position = new Control.ScaleValue(Control.ScaleType.Screen, _buttonPositions[i]);
					_buttons[i].Visible = true;

				}
			}

			base.Shown();
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

			if (!enabled)
				return;

			if (_buttonsToMove.Count > 0)
			{
				_moveTime -= delta;
				if (_moveTime < 0)
				{
					_moveTime = 0;
				}

				// The loop skips the dragged slot, which is first in the list for -1 and last for
				// +1. moveDist picks the gap on the side being moved toward:
				// _buttonDistancies[s-1] for -1, _buttonDistancies[s] for +1.
				int move = _moveDirection > 0 ? 1 : 0;
				int moveDist = _moveDirection < 0 ? -1 : 0;
				for (int i = 1 - move; i < _buttonsToMove.Count - move; i++)
				{
					if (_moveTime == 0)
					{
						_buttons[_order[_buttonsToMove[i]]].Position = new Control.ScaleValue(Control.ScaleType.Screen, _buttonPositions[_buttonsToMove[i] + _moveDirection]);
					}
					else
					{
						// The fraction grows from 0 to 1; with _moveTime at 0.1 the button sits
						// halfway along its gap.
						_buttons[_order[_buttonsToMove[i]]].Position = new Control.ScaleValue(Control.ScaleType.Screen, _buttonPositions[_buttonsToMove[i]] + _moveDirection * (1 - (_moveTime / MOVE_TIME)) * _buttonDistancies[_buttonsToMove[i] + moveDist]);
					}
				}
				if (_moveTime == 0)
				{
					// Example: list [2,3,4,5] with the drag from slot 5: order[5]=order[4],
					// order[4]=order[3], order[3]=order[2], then the dragged button goes to slot
					// 2.
					if (_moveDirection > 0)
					{
						int indexOrder = _order[_indexDragButton];
						for (int i = _buttonsToMove.Count - 1; i > 0; i--)
						{
							_order[_buttonsToMove[i]] = _order[_buttonsToMove[i - 1]];
						}
						_order[_buttonsToMove[0]] = indexOrder;
						_indexDragButton = _buttonsToMove[0];
					}
					else
					{
						int indexOrder = _order[_indexDragButton];
						for (int i = 0; i < _buttonsToMove.Count - 1; i++)
						{
							_order[_buttonsToMove[i]] = _order[_buttonsToMove[i + 1]];
						}
						_order[_buttonsToMove[_buttonsToMove.Count - 1]] = indexOrder;
						_indexDragButton = _buttonsToMove[_buttonsToMove.Count - 1];
					}

					_buttonsToMove.Clear();

					// Snaps the dragged button into its new slot, clears TopMost and tests for
					// completion.
					ResetMoving();
				}
			}
		}

		protected bool TestForComplite()
		{
			List<int> ordered = new List<int>(new int[] { 0, 1, 2, 3, 4, 5, 6 });
			if (Utilites.IsEqual(ordered, _order))
			{
				PuzzleComplete();
				return true;
			}
			return false;
		}

		protected int GetIndex(Control a_ctrl)
		{
			if (a_ctrl != null && a_ctrl.Name.StartsWith(BUTTON_NAME))
			{
				// The lambda parameter is a button index, so the result is the slot holding the
				// button with that name.
				return _order.FindIndex(i => string.Compare(_buttons[i].Name, a_ctrl.Name) == 0);
			}

			return -1;
		}

		private void GenerateOrder()
		{
			List<int> ordered = new List<int>(new int[] { 0, 1, 2, 3, 4, 5, 6 });
			// Reshuffles until the order differs from the solved one, so the puzzle never starts
			// solved.
			do
			{
				_order.Clear();
				_order.AddRange(Utilites.RandomizeOrder(ordered));
			} while (Utilites.IsEqual(ordered, _order));
		}

		protected void OnMouseUp(Control sender, EMouseButtons button)
		{
			// Clicks are ignored while an animation runs, and the mouse must be released inside
			// the sender.
			if (_buttonsToMove.Count == 0)
			{
				if (sender.GetScreenRectangle().IsContainsPoint(EngineApp.Instance.MousePosition))
				{
					if (_indexDragButton < 0)
					{
						_indexDragButton = GetIndex(sender);
						if (_indexDragButton >= 0)
						{
							_offsetVal = _buttonPositions[_indexDragButton] - MousePosition;
							_buttons[_order[_indexDragButton]].TopMost = true;
						}
					}
					else
					{
						int freeIndex = GetOrderByMouseCursor();
						if (_indexDragButton >= 0)
						{
							// Dropping outside every slot, or onto its own slot, returns the
							// button to where it came from.
							if (freeIndex < 0 || freeIndex == _indexDragButton)
							{
								ResetMoving();
								return;
							}
						}
						if (freeIndex >= 0)
						{
							FreePlace(freeIndex);
						}
					}
				}
			}

		}

		protected override void OnMouseMove()
		{
			if (_indexDragButton >= 0)
			{
				_buttons[_order[_indexDragButton]].Position = new Control.ScaleValue(Control.ScaleType.Screen, _offsetVal + MousePosition);
			}
			base.OnMouseMove();
		}

		private void FreePlace(int index)
		{
			if (_indexDragButton >= 0 && index >= 0 && index != _indexDragButton && _buttonsToMove.Count == 0)
			{
				// Example: dragging from slot 1 to slot 4 queues [1,2,3,4] with direction -1, so
				// slots 2 to 4 slide left.
				if (_indexDragButton < index)
				{
					for (int i = _indexDragButton; i <= index; i++)
					{
						_buttonsToMove.Add(i);
					}
					_moveDirection = -1;
				}
				else
				{
					for (int i = index; i <= _indexDragButton; i++)
					{
						_buttonsToMove.Add(i);
					}
					_moveDirection = 1;
				}

				_moveTime = MOVE_TIME;
			}
		}

		private int GetOrderByMouseCursor()
		{
			for (int i = 0; i < _buttonRects.Length; i++)
			{
				// The first rectangle that holds the cursor wins.
				if (_buttonRects[i].IsContainsPoint(MousePosition))
				{
					return i;
				}
			}

			return -1;
		}

		private void ResetMoving()
		{
			if (_indexDragButton >= 0)
			{
				_buttons[_order[_indexDragButton]].Position = new Control.ScaleValue(Control.ScaleType.Screen, _buttonPositions[_indexDragButton]);
				_buttons[_order[_indexDragButton]].TopMost = false;
				_indexDragButton = -1;
			}

			// Only an unfinished animation, as on detach, reaches this branch; the buttons snap
			// back without _order being rotated.
			if (_buttonsToMove.Count > 0 && _moveTime > 0)
			{
				foreach (int index in _buttonsToMove)
				{
					_buttons[_order[index]].Position = new Control.ScaleValue(Control.ScaleType.Screen, _buttonPositions[index]);
				}
				_buttonsToMove.Clear();
				_moveTime = 0;
			}

			TestForComplite();
		}
	}
}
