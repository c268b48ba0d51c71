/*
 * Memory melody puzzle: the window's text is a space-separated list of note button names; pressing
 * Start plays the Start button's click sound while OnTick highlights each note in turn, and the
 * player must then click the note buttons in that order. The sound's length sets the playback time
 * (timeAll) and each note's share of it (timeStep). Start_Click arms input and restarts playback,
 * Note_Click checks each press against notes[currentNote], a wrong press ends input until Reset,
 * and TestForComplite calls PuzzleComplete once every note has been matched.
 */
using System;
using Game;
using Engine;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.SoundSystem;

namespace Game
{
	public class MusicWindow : PuzzleTemplate
	{
		string[] notes;
		int currentNote;
		bool active;

		string name;

		float time;
		float timeStep;
		float timeAll;
		int noteIndex;

		float NextTime;

		public MusicWindow(string a_name)
		{
			resourceName = resourcePath + a_name;
			name = a_name;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			if(!string.IsNullOrEmpty(Name))
			{
				foreach(Control control in Controls[Name].Controls)
				{
					if(control.Name.StartsWith("Note"))
					{
						Button b = control as Button;

						if(b != null)
							b.Click += new Button.ClickDelegate(Note_Click);
					}
				}

				((Button)window.Controls["Start"]).Click += new Button.ClickDelegate(Start_Click);

				// Note names must equal the Name of the note buttons, because both Note_Click and
				// OnTick look the buttons up by these strings.
				notes = window.Text.Split(' ');

				string sound = ((Button)window.Controls["Start"]).SoundClick;

				noteIndex = 1;
				if(notes != null && notes.Length > 0 && !string.IsNullOrEmpty(sound))
				{
					Sound snd = SoundWorld.Instance.SoundCreate(sound, SoundMode.Mode3D);
					if(snd != null && snd.Length > 0)
					{
						// Example: a sound of length 6 and the text "A B C" give timeStep 2, so A
						// is highlighted while time is below 2, B below 4 and C below 6.
						timeStep = ((float)snd.Length) / notes.Length;
						timeAll = ((float)snd.Length);
					}
					// A noteIndex equal to notes.Length means no playback is running; Start_Click
					// sets it to 0 to begin one.
					noteIndex = notes.Length;
				}
			}
		}

		protected virtual void Start_Click(object sender)
		{
			active = true;

			// While a playback is still running (Time before NextTime), Start does not restart it.
			if(Time < NextTime)
				return;

			if(!(sender is Button))
				return;

			Button nbutton = (Button)sender;
			nbutton.Enable = false;
			NextTime = Time + timeAll;
			currentNote = 0;
			ShowControl(Name + "\\Info");
			HideControl(Name + "\\Hand");
			ShowControl(Name + "\\Hand2");
			time = 0;
			noteIndex = 0;
		}

		protected virtual void Note_Click(object sender)
		{
			if(!active)
				return;

			if(!(sender is Button))
				return;
			Button nbutton = (Button)sender;

			// Any wrong note stops input, clears the entered sequence and offers the reset
			// button.
			if(nbutton.Name == notes[currentNote])
			{
				currentNote++;
				TestForComplite();
					return;
			}

			active = false;
			currentNote = 0;
			HideControl(Name + "\\Info");
			ShowControl(Name + "\\ResetButton");
		}

		protected override void Reset()
		{
			base.Reset();
			// Reset detaches this window and posts a screen message carrying the name given to the
			// constructor.
			SetShouldDetach();
			GameEntities.GameMap.Instance.AddScreenMessage("wnd:MusicPuzzle " + name);	
		}

		protected bool TestForComplite()
		{
			if(currentNote >= notes.Length)

			{
				active = false;

				PuzzleComplete(1f);
			}

			return false;
		}

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);

			Button button = (Button)window.Controls["Start"];
			if(button != null)
			{
				if(!button.Enable && NextTime < Time)
					button.Enable = true;
			}

			if(notes != null)
			{
				// During playback the current note shows its Push image, or else its Over image,
				// while time is inside its slot, and is restored and advanced when the slot ends;
				// once time exceeds timeAll the current note is restored and playback stops.
				if(noteIndex < notes.Length)
				{
					time += delta;
					if(time > timeAll)
					{
						((Button)window.Controls[notes[noteIndex]]).ActiveControl.Visible = true;
						((Button)window.Controls[notes[noteIndex]]).DefaultControl.Visible = true;
						if(((Button)window.Controls[notes[noteIndex]]).PushControl != null)
							((Button)window.Controls[notes[noteIndex]]).PushControl.Visible = false;
						else if(((Button)window.Controls[notes[noteIndex]]).OverControl != null)
							((Button)window.Controls[notes[noteIndex]]).OverControl.Visible = false;
						noteIndex = notes.Length;
					}
					else if(time < (noteIndex + 1) * timeStep)
					{
						((Button)window.Controls[notes[noteIndex]]).ActiveControl.Visible = false;
						((Button)window.Controls[notes[noteIndex]]).DefaultControl.Visible = false;
						if(((Button)window.Controls[notes[noteIndex]]).PushControl != null)
							((Button)window.Controls[notes[noteIndex]]).PushControl.Visible = true;
						else if(((Button)window.Controls[notes[noteIndex]]).OverControl != null)
							((Button)window.Controls[notes[noteIndex]]).OverControl.Visible = true;
					}
					else
					{
						((Button)window.Controls[notes[noteIndex]]).ActiveControl.Visible = true;
						((Button)window.Controls[notes[noteIndex]]).DefaultControl.Visible = true;
						if(((Button)window.Controls[notes[noteIndex]]).PushControl != null)
							((Button)window.Controls[notes[noteIndex]]).PushControl.Visible = false;
						else if(((Button)window.Controls[notes[noteIndex]]).OverControl != null)
							((Button)window.Controls[notes[noteIndex]]).OverControl.Visible = false;
						noteIndex++;
					}
				}
			}
        }
	}
}
