/*
 * Runs a timing puzzle. After Start, Kletka and Volk slide back and forth along Verevka at
 * different speeds. Ok drops Kletka onto Volk, and their overlap decides success. OnAttach must
 * run first, because it caches the controls and computes the limits and start positions that
 * OnTick uses. State advances Initing, Running, Falling, Completing.
 */
using System;
using Engine.MathEx;
using Engine.UISystem;
using Engine;
using GameEntities;

namespace Game
{
	public class VolkTrapWindow : PuzzleTemplate
	{
		private float _speed = 120f;
		private float _speedVolk = 100f;
		private float _fallSpeed = 120f;
		private State _state;
		private Control hand0, hand1;
		private Control volk, kletka, verevka;

		private float _period;
		/// <summary>
		/// These positions are signed. The magnitude is the X coordinate and the sign is the
		/// direction: negative moves left, positive moves right. OnTick always adds a positive
		/// step.
		/// </summary>
		private float _posKletka, _posVolk;
		private enum State
		{
			Initing,
			Running,
			Falling,
			Completing
		};
		private Control.ScaleValue handOrigPos;

		private Range _limitsKletka, _limitsVolk;
		private float _startPos;
		private float _bottomLimit;
		
		
		public VolkTrapWindow()
		{
			resourceName = "Gui\\MyGUI\\VolkTrapPuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			((Button)window.Controls["Start"]).Click += ClickStart;
			((Button)window.Controls["Ok"]).MouseDown += ClickFinish;

			hand0 = window.Controls["Hand0"];
			hand1 = window.Controls["Hand1"];
			if( hand0 != null )
				handOrigPos = hand0.Position;

			volk = Utilites.FindCtrl(window, "Volk");
			kletka = Utilites.FindCtrl(window, "Kletka");
			verevka = Utilites.FindCtrl(window, "Verevka");
			if( verevka != null && kletka != null )
			{
				// Travel runs from half an item width past the strip's left edge to 1.5 widths
				// short of its right end. For example, strip X 100, width 400 and Kletka width 40
				// give 120 to 440.
				_limitsKletka.Minimum = verevka.Position.Value.X + kletka.Size.Value.X * 0.5f;
				_limitsKletka.Maximum = verevka.Position.Value.X + (verevka.Size.Value.X - 1.5f * kletka.Size.Value.X);

				_limitsVolk.Minimum = verevka.Position.Value.X + volk.Size.Value.X * 0.5f;
				_limitsVolk.Maximum = verevka.Position.Value.X + (verevka.Size.Value.X - 1.5f * volk.Size.Value.X);
			}


			if( kletka != null )
			{
				Control.ScaleValue kletkaPos = kletka.Position;
				Vec2 v = kletkaPos.Value;

				_posVolk = volk.Position.Value.X;
				float width = volk.Size.Value.X;
				// Redraws until Kletka starts at least one Volk width away from Volk horizontally.
				do
				{
					v.X = Utilites.GetRandomNumber(_limitsKletka.Minimum, _limitsKletka.Maximum);
				} while( Math.Abs(v.X - _posVolk) < width );

				_posKletka = v.X;
				// Negating whichever is further left makes the two start moving apart.
				if( v.X < _posVolk )
					_posKletka = -_posKletka; // move to left side
				else
					_posVolk = -_posVolk; // move to right side

				kletkaPos.Value = v;
				kletka.Position = kletkaPos;
			}

			if( volk != null && kletka != null )
				_bottomLimit = volk.Position.Value.Y - volk.Size.Value.Y*0.25f;

			_state = State.Initing;
		}

		void ClickStart( Control sender )
		{
			if( _state == State.Initing )
			{
				TestForAvatarDialog();
				if (!enabled)
					return;

				hand1.Visible = true;
				hand0.Visible = false;
				_state = State.Running;
			}
		}

		void ClickFinish( Control sender, EMouseButtons button )
		{
			TestForAvatarDialog();
			if(!enabled)
				return;

			hand1.Visible = false;
			hand0.Visible = true;

			// Ok drops Kletka only from Running. In other states it just swaps which hand control
			// is visible.
			if( _state == State.Running )
			{
				_state = State.Falling;
				if( volk != null && kletka != null )
				{
					_startPos = kletka.Position.Value.Y;
				}
			}

			
		}

		protected override void Reset()
		{
			base.Reset();
			SetShouldDetach();
			GameMap.Instance.AddScreenMessage("wnd:VolkTrap");
		}

		protected bool TestForComplite()
		{
			if( _state == State.Completing )
			{
				hand1.Visible = false;
				hand0.Visible = false;
			}
			Vec2 intStart;
			if( Utilites.IsControlsIntersects( kletka, volk, out intStart ) )
			{
				// Success needs the reported intersection X under a fifth of Kletka's width, for
				// example under 10 for width 50. Otherwise the reset button is shown.
				if( Math.Abs( intStart.X ) < kletka.Size.Value.X * 0.2f )
				{
					PuzzleComplete( 1 );
					return true;
				}
			}
			ShowControl( Name + @"\ResetButton" );
			return false;
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

			if (!enabled)
				return;

			if( hand0 != null && hand1 != null )
			{
				// Both hands sway up to 6 units either side of Hand0's original X, with the phase
				// advancing 6 radians per second.
				_period += delta*6f;
				Control.ScaleValue hand = hand0.Position;
				Vec2 v = hand.Value;
				v.X = handOrigPos.Value.X + MathFunctions.Sin(_period) * 6f;
				hand.Value = v;
				hand0.Position = hand;

				hand = hand1.Position;
				v = hand.Value;
				v.X = handOrigPos.Value.X + MathFunctions.Sin(_period) * 6f;
				hand.Value = v;
				hand1.Position = hand;
			}

			if (_state == State.Running)
			{
				float speed = _speed * delta;
				_posKletka += speed;
				// Moving left past the minimum flips the value positive to turn right. Moving
				// right past the maximum flips it negative to turn left.
				if (_posKletka < 0f)
				{
					if (-_posKletka < _limitsKletka.Minimum)
						_posKletka = _limitsKletka.Minimum;
				}
				else
				{
					if (_posKletka > _limitsKletka.Maximum)
						_posKletka = -_limitsKletka.Maximum;
				}
				Control.ScaleValue k = kletka.Position;
				Vec2 v = k.Value;
				v.X = (_posKletka < 0f) ? -_posKletka : _posKletka;
				k.Value = v;
				kletka.Position = k;


				speed = _speedVolk * delta;
				_posVolk += speed;
				if (_posVolk < 0f)
				{
					if (-_posVolk < _limitsVolk.Minimum)
						_posVolk = _limitsVolk.Minimum;
				}
				else
				{
					if (_posVolk > _limitsVolk.Maximum)
						_posVolk = -_limitsVolk.Maximum;
				}
				k = volk.Position;
				v = k.Value;
				v.X = (_posVolk < 0f) ? -_posVolk : _posVolk;
				k.Value = v;
				volk.Position = k;
			}
			else if (_state == State.Falling)
			{
				float speed = _fallSpeed * delta;

				Control.ScaleValue k = kletka.Position;
				Vec2 v = k.Value;
				_startPos += speed;
				v.Y = _startPos;
				// Reaching the bottom clamps Kletka there, leaves Falling and runs the overlap
				// check once.
				if (v.Y > _bottomLimit)
				{
					v.Y = _bottomLimit;
					_state = State.Completing;
					TestForComplite();
				}
				k.Value = v;
				kletka.Position = k;
			}
		}
	}

}
