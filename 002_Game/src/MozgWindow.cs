/*
 * Runs a timed pair-matching puzzle. Buttons named Pair<i>0 and Pair<i>1 form pair i, drawn
 * invisible through their alpha and revealed while hovered; releasing on one and then on its
 * partner sets bit i of _pairStates and shows the link control Poloska<i>. The first click starts
 * a countdown; choosing a wrong partner or letting the time run out shows the error display and
 * resets every unmatched pair. Once every pair bit is set the puzzle is completed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Engine;
using Engine.UISystem;

using GameCommon;
using Engine.MathEx;
namespace Game
{
	public class MozgWindow : PuzzleTemplate
	{
		#region Data
		const string LINK_NAME = "Poloska";
		const string BUTTON_NAME = "Pair";

		Control _pairButton;
		
		int _pairStates = 0;
		int _numPairs = 0;
		int _completePairStates = 0;

		bool _puzzleStarted = false;
		/// <summary>
		/// Seconds allowed per attempt; 15 here, 20 with the resource-name constructor, or the
		/// caller's value.
		/// </summary>
		float _timeDelta = 15;

		float _timeRest;

		Dictionary<string, string> _buttonPairs = new Dictionary<string, string>();

		Control _timeControl;
		Control _timeLabelControl;
		Control _errorControl;

		#endregion

		public MozgWindow()
		{
			resourceName = @"Gui\MyGUI\MozgPuzzle.gui";
		}

		public MozgWindow(string resource)
		{
			if(string.IsNullOrEmpty(resource))
				resource = "MozgPuzzle.gui";

			resourceName = resourcePath + resource;

			_timeDelta = 20;
		}

		public MozgWindow(string resource, float timeDelta)
		{
			// Unlike the other constructor, the path is used as given, without resourcePath.
			resourceName = resource;
			_timeDelta = timeDelta;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			window.MouseMove += OnMouseMovePairToggle;

			Regex regex = new Regex(string.Format(@"{0}\d+", BUTTON_NAME), RegexOptions.IgnoreCase | RegexOptions.Compiled);
			Regex regex2 = new Regex(string.Format(@"{0}\d+", LINK_NAME), RegexOptions.IgnoreCase | RegexOptions.Compiled);
			int count2 = 0;
			foreach(Control ctrl in window.Controls)
			{
				if (regex.Match(ctrl.Name).Success)
				{
					_numPairs++;
				}

				if (regex2.Match(ctrl.Name).Success)
				{
					count2++;
				}
			}

			// Each pair has two buttons, so six Pair controls give three pairs.
			_numPairs >>= 1;

			// Handlers are wired only when the number of pairs equals the number of Poloska links.
			if (_numPairs == count2 && _numPairs > 0)
			{
				for (int i = 0; i < _numPairs; ++i)
				{
					window.Controls[string.Format("{0}{1}0", BUTTON_NAME, i)].MouseUp += OnMouseUpPair;
					window.Controls[string.Format("{0}{1}1", BUTTON_NAME, i)].MouseUp += OnMouseUpPair;
					_buttonPairs[string.Format("{0}{1}0", BUTTON_NAME, i)] = string.Format("{0}{1}1", BUTTON_NAME, i);
					_buttonPairs[string.Format("{0}{1}1", BUTTON_NAME, i)] = string.Format("{0}{1}0", BUTTON_NAME, i);

					// Builds the all-matched mask: three pairs give 0b111 = 7.
					_completePairStates |= (1 << i);
					
				}
			}

			_timeControl = window.Controls["Time"].Controls["TimeBoard"];
			_timeLabelControl = window.Controls["Time"].Controls["TimeLabel"];
			_errorControl = window.Controls["Time"].Controls["Error"];
		}

		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

			if(!enabled)
				return;

			//process puzzle time
			if (_puzzleStarted)
			{
				_timeRest -= delta;
				if (_timeRest <= 0f)
				{
					// Expiry is handled once: StartPuzzle(false) clears _puzzleStarted, so later
					// ticks skip this block until the next click.
					if (!TestForComplite())
					{
						ShowError(true);
						StartPuzzle(false);
					}
				}
				else
				{
					// Shows whole seconds with two digits, e.g. 9.2 left gives "00:09".
					_timeControl.Text = string.Format("00:" + _timeRest.ToString("00"));
				}
			}

		}
		#region callbacks functions
		
		protected void OnMouseUpPair(Control sender, EMouseButtons button)
		{

			Rect scrRect = sender.GetScreenRectangle();
			// Acts only when the button is released with the pointer still over it.
			if (scrRect.IsContainsPoint(EngineApp.Instance.MousePosition))
			{
				int pairIndex;
				if (sender.GetScreenRectangle().IsContainsPoint(EngineApp.Instance.MousePosition) && sender.Name.StartsWith(BUTTON_NAME))
				{
					StartPuzzle(true);

					// The first pick is remembered and shown; clicking it again is ignored by the
					// sender check below.
					if (_pairButton == null)
					{
						_pairButton = sender;
						FlipPairButton(sender, true);
					}
					else if (_pairButton != sender)
					{
						pairIndex = GetPairIndex(_pairButton, sender);

						if (pairIndex > -1)
						{
							_pairStates |= (1 << pairIndex);
							FlipPairButton(sender, true);
							DrawConnectorLine(pairIndex, true);
							_pairButton = null;

							TestForComplite();
							return;
						}
						else
						{
							// A non-partner resets the attempt and shows the error.
							StartPuzzle(false);
							ShowError(true);
						}
					}

				}
			}
		}

		protected void OnMouseMovePairToggle(Control sender)
		{
			Rect scrRect = sender.GetScreenRectangle();
			// Hover reveal runs only while no button is selected; for each unmatched pair it shows
			// just the button under the pointer and hides its link.
			if (scrRect.IsContainsPoint(EngineApp.Instance.MousePosition) && _pairButton == null)
			{
				Control pairBtn = null;
				bool flip = false;
				for (int i = 0; i < _numPairs; ++i)
				{
					if ((((_pairStates) >> i) & 1) == 0)
					{
						pairBtn = window.Controls[string.Format("{0}{1}0", BUTTON_NAME, i)];
						Rect rect = pairBtn.GetScreenRectangle();
						flip = rect.IsContainsPoint(EngineApp.Instance.MousePosition);
						FlipPairButton(pairBtn, flip);

						pairBtn = window.Controls[string.Format("{0}{1}1", BUTTON_NAME, i)];
						flip = pairBtn.GetScreenRectangle().IsContainsPoint(EngineApp.Instance.MousePosition);
						FlipPairButton(pairBtn, flip);

						pairBtn = window.Controls[string.Format("{0}{1}", LINK_NAME, i)];
						pairBtn.Visible = false;
					}
				}

			}
		}


		protected void FlipPairButton(Control btnCtrl, bool on)
		{
			ColorValue color = btnCtrl.ColorMultiplier;
			// Only alpha changes, so the color tint is kept and Visible stays untouched.
			color.Alpha = on ? 1 : 0;
			btnCtrl.ColorMultiplier = color;
		}

		protected bool TestForComplite()
		{
			if (_pairStates >= _completePairStates)
			{
				PuzzleComplete();
				return true;
			}

			return false;
		}


		#endregion

		protected int GetPairIndex(Control a_button1, Control a_button2)
		{
			if (a_button1 == null || a_button2 == null || a_button1 == a_button2)
				return -1;

			// The first digit after Pair is the pair index and the second the side, so "Pair20"
			// and "Pair21" give 2.
			Regex regex = new Regex(@"Pair(\d)(\d)");
			Match m1 = regex.Match(a_button1.Name);
			Match m2 = regex.Match(a_button2.Name);
			
			int pairIndex;

			if (m1.Success && m2.Success && a_button1.Name != a_button2.Name && m1.Groups[1].Value == m2.Groups[1].Value && int.TryParse(m1.Groups[1].Value, out pairIndex))
			{
				return pairIndex;
			}

			return -1;
		}

		protected void StartPuzzle(bool a_bYes)
		{
			// Starting again while already running keeps the current timer.
			if (a_bYes && !_puzzleStarted)
			{
				_puzzleStarted = true;
				_timeRest = _timeDelta;
				ShowError(false);
			}
			else if(!a_bYes)
			{
				_puzzleStarted = false;
				Control btn, btn2;
				// Reads _pairStates before it is cleared below, to hide buttons and links of pairs
				// not yet matched.
				for (int i = 0; i < _numPairs; ++i)
				{
					if ((((_pairStates) >> i) & 1) == 0)
					{
						string btnName = string.Format("{0}{1}0", BUTTON_NAME, i);
						btn = window.Controls[btnName];
						FlipPairButton(btn, false);
						btn2 = window.Controls[_buttonPairs[btnName]];
						FlipPairButton(btn2, false);
						
						DrawConnectorLine(i, false);
					}
				}
				_pairStates = 0;
				_pairButton = null;
				_timeRest = 0;

				_timeControl.Text = "00.00";
				
			}
		}

		private void DrawConnectorLine(int a_index, bool a_bYes)
		{
			Control ctrl = window.Controls[string.Format("{0}{1}", LINK_NAME, a_index)];

			ctrl.Visible = a_bYes;
		}

		private void ShowError(bool yes)
		{
			if(_errorControl != null)
				_errorControl.Visible = yes;

			if(_timeControl != null)
				_timeControl.Visible = !yes;

			if(_timeLabelControl != null)
				_timeLabelControl.Visible = !yes;
		}
	}
}
