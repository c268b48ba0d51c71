/*
 * Runs an ordered-click puzzle: "Part" controls must be clicked in numeric order, and each correct
 * click queues a glide to Helper1 and then Helper2, after which the part is hidden and counted
 * toward completion. A wrong click plays a sound and swaps the Info panel for a reset button.
 * OnTick advances all queued MoveTask glides through two alternating lists. Reset either restores
 * the Info panel in easy mode or detaches the window and posts a screen message.
 */
using System;
using System.Collections.Generic;
using Engine.UISystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine;
using GameCommon;
using GameEntities;

namespace Game
{
    public class KosmonaftWindow:PuzzleTemplate
    {

		/// <summary>
		/// Moves one control in a straight line toward a fixed point at 150 units per second of
		/// delta. It calls its callback once on arrival.
		/// </summary>
		public class MoveTask
		{
			Control control;
			Vec2 targetPosition;
			TaskFinished taskFinished;
			bool enabled = true;
		//============================================================
		// constructor
		//============================================================
			public MoveTask(Control a_control, Vec2 a_position, TaskFinished func)
			{
				control = a_control;
				targetPosition = a_position;
				taskFinished = func;
			}
		//============================================================
		// constructor
		//============================================================
			public MoveTask(Control a_control, Control a_targetControl, TaskFinished func)
			{
				control = a_control;
				// Offsets the target control's position by half the moving control's size. For
				// example, a target at (400,300) and a mover of size (100,50) give (350,275).
				targetPosition = a_targetControl.Position.Value - a_control.Size.Value * 0.5f;
				taskFinished = func;
			}
		//============================================================
		// процесс перемещения
		//============================================================
			public bool Process(float delta)
			{
				// The position is read as a whole ScaleValue and then written back through the
				// Position setter after its Value changes.
				Control.ScaleValue position = control.Position;
				Vec2 currentPosition = position.Value;

				Vec2 vec1 = targetPosition - currentPosition;

				Vec2 direction = vec1.GetNormalize();

				float speed = 150;

				// Snap to the target when this frame's step would reach or overshoot it. Without
				// this the piece would oscillate around the target point, or stay on it unfinished.
				if ((direction * delta * speed).LengthFast() >= vec1.LengthFast())
				{
					currentPosition = targetPosition;
					enabled = false;
					if (taskFinished != null)
						taskFinished(control);
				}
				else
				{
					currentPosition += direction * delta * speed;
				}

				position.Value = currentPosition;
				control.Position = position;

				return enabled;
			}
		}
		//============================================================
		// ------- DELEGATES ------
		//============================================================
		public delegate void TaskFinished(Control control);

		/// <summary>
		/// Two task lists used alternately, with _currentIndex choosing the list that receives new
		/// tasks.
		/// </summary>
		protected List<MoveTask>[] tasks = new List<MoveTask>[] { new List<MoveTask>(), new List<MoveTask>() };
		int _currentIndex = 0;
		/// <summary>
		/// currentNumber is the next part number that may be clicked and rises at click time.
		/// arrivedNumber rises only when a part's second glide ends.
		/// </summary>
		int currentNumber = 1;
		int arrivedNumber = 1;
	//============================================================
	// конструктор
	//============================================================
		public KosmonaftWindow()
		{
			resourceName = @"Gui\MyGUI\KosmonaftPuzzle.gui";
		}
	//============================================================
	// ------- METHODS ------
	//============================================================
	//============================================================
	// OnAttach
	//============================================================
		protected override void OnAttach()
		{
			base.OnAttach();
			foreach(Control control in Controls[Name].Controls)
			{
				if (control.Name.StartsWith("Part"))
				{
					control.MouseDown += delegate(Control sender, EMouseButtons button)
						{
							// A click on a part while the Info panel is hidden, which is the state
							// after a wrong click, resets the puzzle instead of moving anything.
							if (!Controls[Name + "\\Info"].Visible)
							{
								Reset();
								return;
							}
							if(MouseLeftClickTest(sender, button) && sender.Enable)
							{
								if(sender.Name == "Part" + currentNumber)
								{
									// Chains two glides: the second MoveTask is only created
									// inside the first one's arrival callback, so the part reaches
									// Helper2 only after Helper1.
									tasks[_currentIndex].Add(new MoveTask(sender, Controls[Name].Controls["Helper1"], delegate(Control arg)
									{
										tasks[_currentIndex].Add(new MoveTask(sender, Controls[Name].Controls["Helper2"], delegate(Control arg1)
										{
											HideControl(sender);
											arrivedNumber++;
											TestForComplite();
										}));
									}));
									// Disabling the part stops a second click from queuing
									// duplicate glides, since currentNumber has already moved on.
									sender.Enable = false;
									currentNumber++;
								}
								else
								{
									((Engine.UISystem.ControlManager)(GameEngineApp.Instance as GameEngineApp).ControlManager).PlaySound("HO/Sounds/main_logic_bad.ogg");
									HideControl(Name + "\\Info");
									ShowControl(Name + "\\ResetButton");
									Controls[Name + "\\ResetButton"].Enable = true;
									Button resetButton = Controls[Name + "\\ResetButton\\ResetButton"] as Button;
									if (resetButton != null)
										resetButton.Enable = true;
								}
							}
						};
					
				}
			}
		}
	//============================================================
	// Reset
	//============================================================
		protected override void Reset()
		{
			Button resetButton = Controls[Name + "\\ResetButton\\ResetButton"] as Button;
			if (resetButton != null)
				resetButton.Enable = false;
			// In easy mode the puzzle stays open and the Info panel returns. Otherwise the window
			// detaches.
			if ((GameEngineApp.Instance as GameEngineApp).EasyMode)
			{
				HideControl(Name + "\\ResetButton");
				ShowControl(Name + "\\Info");
				Controls[Name + "\\ResetButton"].Enable = false;
			}
			else
			{
				SetShouldDetach();
                GameMap.Instance.AddScreenMessage("wnd:KosmonaftPuzzle");
			}
		}
	//============================================================
	// Проверка на окончание пазла
	//============================================================
		protected bool TestForComplite()
		{
			// arrivedNumber is 7 only after all six pieces have finished their glides.
			if (arrivedNumber == 7)
                PuzzleComplete(2f);
			return false;
		}
	//============================================================
	// OnTick
	//============================================================
        protected override void OnTick(float delta)
        {
			base.OnTick(delta);
			if (!enabled)
				return;
			// Flipping _currentIndex before iterating means tasks added by arrival callbacks go to
			// the other list, not the one being enumerated. Unfinished tasks are carried over into
			// that same list, and the processed list is then cleared.
			int newIndex = _currentIndex;
			_currentIndex ^= 1;
            foreach (MoveTask task in tasks[newIndex])
            {
				if (task.Process(delta))
					tasks[_currentIndex].Add(task);

            }
		     tasks[newIndex].Clear();
        }
    }
}
