/*
 * Runs the main hidden-object game screen. It builds the HUD from a GUI file, wires the HUD
 * buttons, moves the camera along a map camera curve with an optional zoom toward the mouse, and
 * keeps the avatar dialog, help cooldown and play-time display up to date. Gameplay code reaches
 * it mostly through GameMap's screen-message queue, which OnRender drains each frame: prefixed
 * strings add or remove progress, counters, pictures and inventory items, switch camera curves,
 * fill dialogs and open puzzle windows. OnBeforeWorldSave writes the HUD items back as the same
 * command strings under "command0", "command1" and so on, and OnAttach replays them through that
 * queue to rebuild the HUD after a load. Timed work such as zoom steps, delayed console commands
 * and music fading runs as HOFunctorMgr functors, processed at the start of every OnTick.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.MathEx;
using Engine.FileSystem;
using Engine.Utils;
using Engine.UISystem;
using GameEntities;
using GameCommon;

namespace Game
{
	/// <summary>
	/// HUD-owning game window. The HUD control is added first in OnAttach, so a Controls.Count of 1
	/// means no other window is open; OnTick, SetCursor and ControlsIsActive rely on that.
	/// </summary>
	public class HiddenObjectGameWindow : GameWindow
	{
		/// <summary>
		/// Curve whose time parameter (GameMap.CurrentCameraCurveTime) places the camera. When
		/// null, OnGetCameraTransform uses a fixed pose at the origin and zoom has no effect.
		/// </summary>
		MapCameraCurve mapCameraCurve;

		/// <summary>
		/// Avatar dialog state: WindowFadeOn makes OnTick call ShowDialog until it reaches
		/// WindowShown; WindowFadeOff makes OnTick call HideDialog until FastHideDialog sets
		/// WindowHidden.
		/// </summary>
		public WindowStatus avatarDialogWin = WindowStatus.WindowHidden;
		/// <summary>
		/// HUD path of the dialog control in use; "\\Message" and "\\Close" are appended to reach
		/// its text and close button, and its Text is what OnDialogClosed receives.
		/// </summary>
		string currentDialogName = "Dialog";
		public Control hudControl;

		//attachment
		InvertoryItem attachedItem;

		/// <summary>
		/// One line of on-screen text; OnRenderUI uses timeRemaining as alpha (capped at 1), so a
		/// line fades out over its last second.
		/// </summary>
		class ScreenMessage
		{
			public string text;
			public float timeRemaining;
		}
		/// <summary>
		/// Capped at 20 entries by AddScreenMessage; OnTick counts entries down only while no other
		/// window is open.
		/// </summary>
		List<ScreenMessage> screenMessages = new List<ScreenMessage>();

		/// <summary>
		/// Cursor used when nothing is under the mouse; OnMouseDown swaps in the click variant for
		/// the left button and OnMouseUp restores it.
		/// </summary>
		string currentDefaultCursor = "HO\\Cursors\\Standart.cur";

		/// <summary>
		/// blinkerAniTime drives the avatar blink cycle in OnTick: Blink1, Blink2, Blink1 in 0.2 s
		/// steps, then Standart until it passes 5 s and restarts at 0.
		/// </summary>
		float cursorAniTime = 0.0f, blinkerAniTime = 0.0f;

		/// <summary>
		/// Game time at which the current dialog fade began; the fade progress is (GameMap.Time -
		/// showDialogTime) * 2, so a full fade takes 0.5 s of game time and freezes while the game
		/// is paused.
		/// </summary>
		float showDialogTime = 0;

		/// <summary>
		/// Set while a toggle scene whose name contains "pogreb" is switched in; Glow then keeps
		/// highlighting objects even though free camera control is enabled.
		/// </summary>
		bool togglerActivated = false;

		//camera

		bool cameraControlByButtons = false;
		/// <summary>
		/// When set, OnTick moves the curve time toward GameMap.DefaultCameraCurveTime at 5 units
		/// per second and clears the flag on arrival.
		/// </summary>
		bool cameraFlyToHome = false;
		/// <summary>
		/// Direction of button-driven camera motion: ±0.01, which OnTick scales by 300 * delta,
		/// giving 3 curve-time units per second.
		/// </summary>
		float mapCameraCurveTimeDelta = 0.0f;

		/// <summary>
		/// Set by the "FollowObject:" command; OnGetCameraTransform then aims the camera at
		/// followObject while keeping the camera position it computed.
		/// </summary>
		bool cameraFollowObject = false;
		MapObject followObject;

		/// <summary>
		/// cameraOffset advances by half the frame time and wraps at PI; each wrap copies v1 into
		/// v2 and draws a new random v1.
		/// </summary>
		float cameraOffset = 0;
		Vec3 v1 = new Vec3(0, 0, 0);
		Vec3 v2 = new Vec3(0, 0, 0);

		/// <summary>
		/// Screen position of the highlighted object at the moment it became highlighted;
		/// ProcessRectMousePosition measures drift from here.
		/// </summary>
		Vec2 _startPositionOnGlow = new Vec2(0, 0);

		// Glow
		HOCollected _highlightedObject = null;

		/// <summary>
		/// Only while zoom is fully on and a collectable is highlighted, shifts rect by how far
		/// that object has moved on screen since highlighting began. Example: start (0.40, 0.50),
		/// now (0.43, 0.48) moves both corners by (0.03, -0.02).
		/// </summary>
		public void ProcessRectMousePosition(ref Rect rect)
		{
			if (zoom == ZoomState.ZoomOn && _highlightedObject != null)
			{
				Vec2 currentPosition;
				RendererWorld.Instance.DefaultCamera.ProjectToScreenCoordinates(_highlightedObject.Position, out currentPosition);
				Vec2 delta = currentPosition - _startPositionOnGlow;
				rect.Maximum = rect.Maximum + delta;
				rect.Minimum = rect.Minimum + delta;
			}
		}

		//zoom
		public enum ZoomState : int
		{
			/// <summary>
			/// ZoomIncrease and ZoomDecrease are transitional: the wheel, the middle button and
			/// ReZoom act only in ZoomOff or ZoomOn, so input during an animation is ignored.
			/// </summary>
			ZoomOff = 0,
			ZoomIncrease = 1,
			ZoomDecrease = 2,
			ZoomOn = 3,
			/// <summary>
			/// Not a zoom state: it is the functor key that ZoomInc, ZoomDec, ZoomDisable and
			/// ZoomEnable pass to RemoveFunctor to cancel a running zoom animation.
			/// </summary>
			ZoomID = 255,
		}
		/// <summary>
		/// Cleared by ZoomDisable while the skip button is in use; ZoomInc and ZoomDec return at
		/// once while it is false.
		/// </summary>
		bool zoomEnabled = true;
		/// <summary>
		/// Remembers that zoom was on when camera movement started, so ReZoom(true) can zoom back
		/// in once the movement ends.
		/// </summary>
		bool zoomRepeat = false;
		ZoomState zoom = ZoomState.ZoomOff;
		/// <summary>
		/// Distance in world units the zoomed camera is pushed along the mouse ray, from 0 up to
		/// maxZoomFactor. Each zoom step adds or removes Entity.TickDelta * zoomSpeed; with a
		/// TickDelta of 0.02 that is 1.6 per step, so 20 is reached after 13 steps.
		/// </summary>
		float zoomFactor = 0;
		float maxZoomFactor = 20;
		float zoomSpeed = 80.0f;

		/// <summary>
		/// Gate for ShowMainMenu, cleared while puzzles, the skip button or a toggle scene are
		/// active. MenuEnable and MenuDisable keep it in step with the Menu button.
		/// </summary>
		bool menuEnabled = true;
		/// <summary>
		/// Set by the HideHUD console command; UpdateHUD keeps the HUD invisible while it is true.
		/// </summary>
		bool hudHidden = false;

		/// <summary>
		/// While true, OnTick stops advancing GameMap.Time, which also freezes the help cooldown
		/// and dialog fades. ShowMainMenu sets it and OnControlDetach clears it when a menu, save
		/// or load window closes.
		/// </summary>
		bool pause = false;
		public bool Pause
		{
			get { return pause; }
			set { pause = value; }
		}

		/// <summary>
		/// In relative mouse mode MousePosition holds movement rather than a position; OnTick turns
		/// X into curve time and zeroes this each tick.
		/// </summary>
		public Vec2 mouseOffset;

		protected SceneNode _highlightedNode = null;
		/// <summary>
		/// Setting a different node clears the tracked collectable, records it again with its
		/// projected screen position if the node's UserData is an HOCollected, then moves the glow
		/// from the old node to the new one. Setting null while already null clears every glow
		/// through GlowTextureManager.
		/// </summary>
		public SceneNode HighlightedNode
		{
			get { return _highlightedNode; }
			set
			{
				if (value != _highlightedNode)
				{
					_highlightedObject = null;

					if (value != null)
						if (value.UserData != null)
						{
							HOCollected tmp = value.UserData as HOCollected;
							if (tmp != null)
							{
								RendererWorld.Instance.DefaultCamera.ProjectToScreenCoordinates(tmp.Position, out _startPositionOnGlow);
								_highlightedObject = tmp;
							}
						}

					// The old node loses its glow before the new one gains it, so at most one node
					// glows through this property.
					RemoveGlow(_highlightedNode);
					AddGlow(value);
				}
				else if (value == null)
				{
					GlowTextureManager.Instance.RemoveGlow();
				}
				_highlightedNode = value;
			}
		}

		/// <summary>
		/// The HUD must be created before anything else here, because the camera curve setup, the
		/// save restore and the dialog restore all look up HUD controls by path.
		/// </summary>
		protected override void OnAttach()
		{
			base.OnAttach();

			//hud
			hudControl = ControlDeclarationManager.Instance.CreateControl("GUI\\MyGUI\\HOHUD.gui");
			Controls.Add(hudControl);

			// While a cutscene runs, held keys are released and the panel, camera and zoom
			// controls are hidden; ending the cutscene shows them again.
			if (CutSceneManager.Instance != null)
				CutSceneManager.Instance.CutSceneEnableChange += delegate(CutSceneManager manager)
				{
					if (manager.CutSceneEnable)
					{
						// Releasing every key and game control keeps movement or actions from
						// staying latched while the cutscene owns input.
						EngineApp.Instance.KeysAndMouseButtonUpAll();
						GamControlsManager.Instance.DoKeyUpAll();
						hudControl.Controls["Panel"].Visible = false;
						hudControl.Controls["Camera"].Visible = false;
						hudControl.Controls["Zoom"].Visible = false;
					}
					else
					{
						hudControl.Controls["Panel"].Visible = true;
						hudControl.Controls["Camera"].Visible = true;
						hudControl.Controls["Zoom"].Visible = true;
					}
				};

			//subscribe HUD events

			(hudControl.Controls["Panel\\Menu"] as Button).Click += delegate(Button sender)
			{
				ShowMainMenu();
			};
			(hudControl.Controls["Panel\\Help"] as Button).Click += delegate(Button sender)
			{
				DoHelp();
			};
			(hudControl.Controls["Panel\\SkipButton"] as Button).Click += delegate(Button sender)
			{
				DoSkip();
			};
			(hudControl.Controls["Panel\\Pause"] as Button).Click += delegate(Button sender)
			{
				Controls.Add(new HOPauseWindow());
			};

			(hudControl.Controls["Panel\\Avatar"] as Button).Click += delegate(Button sender)
			{
				// Toggles the avatar dialog. If any dialog is visible or fading it starts a
				// fade-out; otherwise it opens "Dialog" with the map's avatar help text and names
				// it "AvatarWin", which is the text OnDialogClosed later reports.
				if (avatarDialogWin != WindowStatus.WindowHidden)
					HideDialog(currentDialogName);
				else
				{
					(GameEngineApp.Instance.ControlManager as ControlManager).PlaySound("HO/Sounds/main_dialog.ogg");
					SetDisabledAvatar("Standart");
					avatarDialogWin = WindowStatus.WindowFadeOn;
					showDialogTime = GameMap.Instance.Time;
					currentDialogName = "Dialog";

					// Cannon, catapult, crane and cloud windows are hidden before the dialog
					// appears.
					CloseControlWindow();

					// The help text is looked up with the map's Name plus "Avatar" as the language
					// section and AvatarHelp as the key.
					if (GameMap.Instance.AvatarHelp != "")
					{
						Control control = hudControl.Controls[currentDialogName + "\\" + "Message"];
						if (control != null)
							control.Text = LanguageManager.Instance.Translate(GameMap.Instance.Name + "Avatar", GameMap.Instance.AvatarHelp);

						Control control1 = hudControl.Controls[currentDialogName];
						if (control1 != null)
							control1.Text = "AvatarWin";
					}
				}
			};

			(hudControl.Controls["Panel\\DialogBig\\Close"] as Button).Click += delegate(Button sender)
			{
				// Both close buttons only start the fade-out; HideDialog, called from OnTick,
				// finishes it.
				avatarDialogWin = WindowStatus.WindowFadeOff;
				showDialogTime = GameMap.Instance.Time;
			};
			(hudControl.Controls["Panel\\DialogSmall\\Close"] as Button).Click += delegate(Button sender)
			{
				avatarDialogWin = WindowStatus.WindowFadeOff;
				showDialogTime = GameMap.Instance.Time;
			};
			// Closes the small dialog when a mouse button goes down inside its screen rectangle.
			hudControl.Controls["Panel\\DialogSmall"].MouseDown += delegate(Control sender, EMouseButtons button)
			{
				Rect rect = sender.GetScreenRectangle();
				if (rect.IsContainsPoint(EngineApp.Instance.MousePosition))
				{
					avatarDialogWin = WindowStatus.WindowFadeOff;
					showDialogTime = GameMap.Instance.Time;
				}
			};

			(hudControl.Controls["Camera\\Right"] as Control).MouseDown += delegate(Control sender, EMouseButtons button)
			{
				// Button-driven camera motion only works when free camera control is off.
				// ReZoom(false) zooms out first, because OnTick moves the curve time only while
				// zoom is fully off.
				if (GameWindow.Instance.ControlCameraEnabled == false)
				{
					cameraControlByButtons = true;

					ReZoom(false);
					// OnTick stops this motion at the first curve point it crosses.
					mapCameraCurveTimeDelta = 0.01f;
				}
			};

			(hudControl.Controls["Camera\\Default"] as Button).Click += delegate(Button sender)
			{
				// Returns the camera to the default curve time; ZoomDec starts a zoom-out, and the
				// flight in OnTick begins once zoom reaches ZoomOff.
				cameraFlyToHome = true;
				ZoomDec();
			};
			(hudControl.Controls["Camera\\Left"] as Control).MouseDown += delegate(Control sender, EMouseButtons button)
			{
				if (GameWindow.Instance.ControlCameraEnabled == false)
				{
					cameraControlByButtons = true;
					ReZoom(false);
					mapCameraCurveTimeDelta = -0.01f;
					GameMap.Instance.CurrentCameraCurveTime -= 0.001f;
				}
			};

			(hudControl.Controls["Zoom\\ZoomIn"] as Button).Click += delegate(Button sender)
			{
				ZoomInc();
			};
			(hudControl.Controls["Zoom\\ZoomOut"] as Button).Click += delegate(Button sender)
			{
				ZoomDec();
			};

			// Reuses the curve saved in GameMap; when it is null, SetMapCameraCurve falls back to
			// the first curve among the map's children.
			SetMapCameraCurve(GameMap.Instance.CurrentMapCurve);

			//cursor
			SetCursor(currentDefaultCursor);

			//read console bindings
			int counter = 0;
			string tmp;
			// Replays saved HUD commands "command0", "command1" and so on until the first missing
			// key; OnRender parses them like live commands to rebuild inventory, pictures and
			// counters.
			while ((tmp = World.Instance.GetCustomSerializationValue("command" + counter.ToString()) as string) != null)
			{
				GameMap.Instance.AddScreenMessage(tmp);
				counter++;
			}

			//Выполняем функции из загруженной карты
			for (int i = 0; i < GameMap.Instance.serializeList.Count; i++)
			{
				// Notes that OnBeforeWorldSave left in serializeList are restored here, and the
				// list is cleared so a second attach does not restore them again.
				GameMap.ScreenNote note = GameMap.Instance.serializeList[i];
				GameMap.Instance.RestoreNote(note);
			}
			GameMap.Instance.serializeList.Clear();

			// The progress bar is restored through the same message path as live updates, as the
			// bar width (86 for all steps) that the levels send.
			if (GameMap.Instance.ProgressTotal > 0)
				GameMap.Instance.AddScreenMessage("Progress:" + ((int)((float)GameMap.Instance.ProgressCurrent / GameMap.Instance.ProgressTotal * 86)).ToString());

			// Reopens an avatar dialog that was open at save time. Name and message are queued as
			// screen messages, so OnRender fills them into currentDialogName, which is set first.
			string dialog = World.Instance.GetCustomSerializationValue("avatarDialog") as string;
			if ((dialog != null) && (dialog != ""))
			{
				string name = World.Instance.GetCustomSerializationValue("avatarDialogName") as string;
				string message = World.Instance.GetCustomSerializationValue("avatarDialogMessage") as string;
				string emotion = World.Instance.GetCustomSerializationValue("avatarEmotion") as string;

				avatarDialogWin = WindowStatus.WindowFadeOn;
				showDialogTime = GameMap.Instance.Time;
				currentDialogName = dialog;

				GameMap.Instance.AddScreenMessage("Name:" + name);
				GameMap.Instance.AddScreenMessage("Message:" + message);
				SetDisabledAvatar(emotion);
			}

			// Unsubscribed again in OnDetach.
			ToggleSceneManager.OnToggle += ToggleScene;

			InitConsoleCommands();
		}

		/// <summary>
		/// A given curve is stored in GameMap for saving and resets glow registrations. With null,
		/// the first MapCameraCurve among the map's children is taken. The camera buttons are
		/// hidden for a single-point curve.
		/// </summary>
		void SetMapCameraCurve(MapCameraCurve a_curve)
		{
			if (a_curve != null)
			{
				mapCameraCurve = a_curve;
				GameMap.Instance.CurrentMapCurve = a_curve; //need for save/load workability
				GlowTextureManager.Instance.UnregisterGlowAll();
			}
			else
				foreach (Entity entity in Map.Instance.Children)
				{
					// If the map has children but none is a curve, the field ends null; with no
					// children at all, the previous curve stays.
					mapCameraCurve = entity as MapCameraCurve;
					if (mapCameraCurve != null)
						break;
				}

			if (mapCameraCurve != null)
			{
				if (mapCameraCurve.Points.Count == 1)
					hudControl.Controls["Camera"].Visible = false;
				else
					hudControl.Controls["Camera"].Visible = true;
			}
		}

		/// <summary>
		/// Reacts to toggle-scene phases. With the Faded flag set, FadingTo saves the camera pose,
		/// enables free camera, applies the manager's pose and locks the camera, zoom and menu
		/// controls, and FadingFrom undoes all of that. Switched and Unswitched open a window or
		/// set togglerActivated, matched by lower-cased manager name.
		/// </summary>
		protected void ToggleScene(ToggleSceneManager manager, ToggleSceneManager.TogglePhase phase)
		{
			if ((phase & ToggleSceneManager.TogglePhase.Faded) != 0)
			{
				// change the scene completely once the fader is opaque
				if (phase == ToggleSceneManager.TogglePhase.FadingTo)
				{
					Log.Info("ToggleManager {0} Faded Toggling >>>", manager.Name);

					if (RendererWorld.Instance != null)
					{
						// The current pose must be captured before the manager's pose overwrites
						// it, because FadingFrom restores these saved values.
						manager.OldCameraPosition = RendererWorld.Instance.DefaultCamera.Position;
						manager.OldCameraDirection = RendererWorld.Instance.DefaultCamera.Direction;
						manager.OldCameraUp = RendererWorld.Instance.DefaultCamera.FixedUp;
					}
					else
						Log.Error("ToggleManager {0} Faded Toggling: RendererWorld.Instance is null");

					if (GameWindow.Instance != null)
					{
						GameWindow.Instance.ControlCameraEnabled = true;
						GameWindow.Instance.FreeCameraEnabled = true;
					}
					else
						Log.Error("ToggleManager {0} Faded Toggling: GameWindow.Instance is null");

					if (RendererWorld.Instance != null)
					{
						RendererWorld.Instance.DefaultCamera.FixedUp = manager.CameraUp;
						if (Map.Instance != null)
							RendererWorld.Instance.DefaultCamera.Fov = Map.Instance.Fov;
						RendererWorld.Instance.DefaultCamera.Position = manager.CameraPosition;
						RendererWorld.Instance.DefaultCamera.Direction = manager.CameraDirection;
					}

					if (hudControl != null)
					{
						if (hudControl.Controls["Camera"] != null)
							hudControl.Controls["Camera"].Visible = false;
						if (hudControl.Controls["Zoom"] != null)
							hudControl.Controls["Zoom"].Visible = false;
					}
					else
						Log.Error("ToggleManager {0} Faded Toggling: hudControl is null");

					MenuDisable();
				}
				else if (phase == ToggleSceneManager.TogglePhase.FadingFrom)
				{
					Log.Info("ToggleManager {0} Faded UnToggling <<<", manager.Name);

					if (GameWindow.Instance != null)
					{
						GameWindow.Instance.ControlCameraEnabled = false;
						GameWindow.Instance.FreeCameraEnabled = false;
					}
					else
						Log.Error("ToggleManager {0} Faded UnToggling: GameWindow.Instance is null");

					if (RendererWorld.Instance != null)
					{
						RendererWorld.Instance.DefaultCamera.FixedUp = manager.OldCameraUp;
						RendererWorld.Instance.DefaultCamera.Fov = Map.Instance.Fov;
						RendererWorld.Instance.DefaultCamera.Position = manager.OldCameraPosition;
						RendererWorld.Instance.DefaultCamera.Direction = manager.OldCameraDirection;
					}
					else
						Log.Error("ToggleManager {0} Faded UnToggling: RendererWorld.Instance is null");

					if (hudControl != null)
					{
						if (hudControl.Controls["Camera"] != null)
							hudControl.Controls["Camera"].Visible = true;
						if (hudControl.Controls["Zoom"] != null)
							hudControl.Controls["Zoom"].Visible = true;
					}
					else
						Log.Error("ToggleManager {0} Faded UnToggling: hudControl is null");

					MenuEnable();
				}
			}
			else if ((phase & ToggleSceneManager.TogglePhase.Switched) != 0)
			{
				Log.Info("ToggleManager {0} Faded Toggled >>>", manager.Name);

				// Name matching is lower-cased substring matching, so any manager name containing
				// these words qualifies.
				if (manager.Name.ToLower().Contains("shahta"))
					Controls.Add(new ShahtaWindow(manager));
				else if (manager.Name.ToLower().Contains("pogreb"))
					togglerActivated = true;
			}
			else if ((phase & ToggleSceneManager.TogglePhase.Unswitched) != 0)
			{
				Log.Info("ToggleManager {0} Faded UnToggled <<<", manager.Name);

				if (manager.Name.ToLower().Contains("pogreb"))
					togglerActivated = false;

			}
		}

		/// <summary>
		/// Removing first and then adding means each name is bound to this window's handler, even
		/// if an earlier window registered the same name.
		/// </summary>
		public void InitConsoleCommand(string name, EngineConsole.Command.Method handler)
		{
			EngineConsole.Instance.RemoveCommand(name);
			EngineConsole.Instance.AddCommand(name, handler);
		}

		public void InitConsoleCommand(string name, EngineConsole.Command.Method handler, string desc)
		{
			EngineConsole.Instance.RemoveCommand(name);
			EngineConsole.Instance.AddCommand(name, handler, desc);
		}

		/// <summary>
		/// Registers debug and script console commands. Most open a puzzle window as a child
		/// control; those with an argument pass the raw argument string to the window's
		/// constructor.
		/// </summary>
		void InitConsoleCommands()
		{
			InitConsoleCommand("GoldCoinsPuzzle", delegate(string a)
			{
				Controls.Add(new GoldCoinsWindow());
			});

			InitConsoleCommand("PyramidPuzzle", delegate(string a)
			{
				Controls.Add(new PyramidWindow());
			});

			InitConsoleCommand("GirlPuzzle", delegate(string a)
			{
				Controls.Add(new GirlWindow());
			});

			InitConsoleCommand("NinjasPuzzle", delegate(string a)
			{
				Controls.Add(new NinjasWindow());
			});

			InitConsoleCommand("LypaPuzzle", delegate(string a)
			{
				Controls.Add(new LypaWindow());
			});

			InitConsoleCommand("BalistaPuzzle", delegate(string a)
			{
				Controls.Add(new BalistaWindow());
			});

			InitConsoleCommand("SkafandrPuzzle", delegate(string a)
			{
				Controls.Add(new SkafandrWindow());
			});

			InitConsoleCommand("KolodetsPuzzle", delegate(string a)
			{
				Controls.Add(new KolodetsWindow());
			});

			InitConsoleCommand("SundukPuzzle", delegate(string a)
			{
				Controls.Add(new SundukWindow());
			});

			InitConsoleCommand("SeifPuzzle", delegate(string a)
			{
				Controls.Add(new SeifWindow());
			});

			InitConsoleCommand("RobotCodePuzzle", delegate(string a)
			{
				Controls.Add(new RobotCodeWindow());
			});

			InitConsoleCommand("LampPuzzle", delegate(string a)
			{
				Controls.Add(new LampWindow());
			});

			InitConsoleCommand("PoisonPuzzle", delegate(string a)
			{
				Controls.Add(new PoisonWindow());
			});

			InitConsoleCommand("KislorodPuzzle", delegate(string a)
			{
				Controls.Add(new KislorodWindow());
			});

			InitConsoleCommand("KolbaPuzzle", delegate(string a)
			{
				Controls.Add(new KolbaWindow());
			});

			InitConsoleCommand("PicHorsePuzzle", delegate(string a)
			{
				Controls.Add(new PicHorseWindow());
			});

			InitConsoleCommand("NightPuzzle", delegate(string a)
			{
				Controls.Add(new NightWindow());
			});

			InitConsoleCommand("KosmonaftPuzzle", delegate(string a)
			{
				Controls.Add(new KosmonaftWindow());
			});

			InitConsoleCommand("ElPuzzle", delegate(string arguments)
			{
				Controls.Add(new ElWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("FifteenPuzzle", delegate(string arguments)
			{
				Controls.Add(new FifteenWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("PuzzleTemplate", delegate(string arguments)
			{
				Controls.Add(new PuzzleTemplate(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("FreskaPuzzle", delegate(string arguments)
			{
				Controls.Add(new FreskaWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("DoorPuzzle", delegate(string arguments)
			{
				Controls.Add(new DoorWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("MusicPuzzle", delegate(string arguments)
			{
				Controls.Add(new MusicWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("DinamitPuzzle", delegate(string arguments)
			{
				Controls.Add(new DinamitWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("DancerPuzzle", delegate(string arguments)
			{
				Controls.Add(new DancerWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("ZamokPuzzle", delegate(string arguments)
			{
				Controls.Add(new ZamokWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("MagicRingsPuzzle", delegate(string arguments)
			{
				Controls.Add(new MagicRingsWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("MozgPuzzle", delegate(string arguments)
			{
				Controls.Add(new MozgWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("FishPuzzle", delegate(string arguments)
			{
				Controls.Add(new FishWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("ConverterPuzzle", delegate(string arguments)
			{
				Controls.Add(new ConverterWindow(arguments));
			}, "\"resource name\"");

			InitConsoleCommand("MisterPuzzle", delegate(string arguments)
			{
				Controls.Add(new MisterWindow(arguments));
			}, "\"resource name\"");

			// Applies a skip-button time to every open PuzzleTemplate; see SkipButtonTime.
			InitConsoleCommand("SkipButtonTime", delegate(string arguments)
			{
				SkipButtonTime(arguments);
			}, "\"resource name\"");

			InitConsoleCommand("Statistics", delegate(string a)
			{
				Controls.Add(new HOStatisticsWindow((int)GameMap.Instance.Time, GameMap.Instance.HelpUsed));
			});

			InitConsoleCommand("HideHUD", delegate(string arguments)
			{
				hudHidden = true;
			}, "\"resource name\"");

			InitConsoleCommand("VideoWindow", delegate(string arguments)
			{
				Controls.Add(new VideoWindow(arguments));
			}, "\"resource name\"");

			// Routes the argument through the screen-message queue as "wnd:<arg>". OnRender
			// matches known window names first and otherwise runs the remainder as a console
			// command.
			InitConsoleCommand("cmd", delegate(string arguments)
			{
				GameMap.Instance.AddScreenMessage("wnd:" + arguments);
			}, "\"resource name\"");

			// Usage example: "Delay 2 Statistics" runs the Statistics command after 2 seconds.
			InitConsoleCommand("Delay", ConsoleDelayCommand, "\"msec command\"");
			InitConsoleCommand("Skip", Skip, "\"skip name\"");

			// Fades music out over 2 seconds and opens the statistics window after the same delay.
			InitConsoleCommand("LevelFinished", delegate(string a)
			{
				SlideMusicVolume(2.0f);
				GameCommon.EngineConsole.Instance.ExecuteString("Delay 2 Statistics");
			});

			InitConsoleCommand("Survey", delegate(string a)
			{
				Controls.Add(new HOSurveyWindow());
			});
		}

		/// <summary>
		/// float.Parse follows the current culture and throws on text it cannot parse. Only direct
		/// children that are PuzzleTemplate instances are updated.
		/// </summary>
		public void SkipButtonTime(string arguments)
		{
			float time = float.Parse(arguments);
			foreach (Control c in Controls)
			{
				PuzzleTemplate template = c as PuzzleTemplate;
				if (template != null)
				{
					template.SetSkipButtonTime(time);
				}
			}
		}

		/// <summary>
		/// Lowers music volume by 0.01 per call, with calls spaced a_time / 100 apart, so full
		/// volume reaches zero in about a_time seconds. Example: a_time 2 gives calls every 0.02 s
		/// for about 100 calls. As with the other functors here, returning 0 ends the repetition
		/// and returning step schedules the next call.
		/// </summary>
		public void SlideMusicVolume(float a_time)
		{
			float f_time = a_time;
			float step = f_time / 100;
			HOFunctorMgr.Instance.AddFunctor(step, delegate(object arg)
			{
				if (GameCommon.GameMusic.MusicChannelGroup != null)
				{
					float currvolume = GameCommon.GameMusic.MusicChannelGroup.Volume;
					currvolume -= 0.01f;
					// Stops at zero instead of letting the volume go negative.
					if (currvolume > 0)
						GameCommon.GameMusic.MusicChannelGroup.Volume = currvolume;
					else
					{
						GameCommon.GameMusic.MusicChannelGroup.Volume = 0;
						return 0;
					}
				}

				// Independent countdown: even if no music channel group exists, the functor ends
				// after about 100 steps.
				f_time -= step;
				if (f_time < 0)
					return 0.0f;

				return step;
			}, null);
		}

		/// <summary>
		/// "none", "false" or "hide" hides the skip button and re-enables zoom and menu. Any other
		/// text disables zoom and menu, and shows a button labelled with that text only in
		/// EasyMode; DoSkip later sends this label to GameMap.OnSkip.
		/// </summary>
		public void Skip(string arguments)
		{
			Control skipButton = hudControl.Controls["Panel\\SkipButton"];
			string text = arguments.Trim();
			if (skipButton != null)
			{
				if (text == "none" || text == "false" || text == "hide")
				{
					skipButton.Visible = false;
					ZoomEnable();
					MenuEnable();
				}
				else
				{
					if (GameEngineApp.Instance.EasyMode)
					{
						// A new label on an ExtraButton restarts its respawn timer and disables
						// the button, so a new skip is not offered at once.
						if (skipButton.Text != text)
						{
							ExtraButton extra = skipButton as ExtraButton;
							if (extra != null)
							{
								extra.ResetRespawnTime();
								skipButton.Enable = false;
							}
						}
						skipButton.Text = text;
						skipButton.Visible = true;
					}
					ZoomDisable();
					MenuDisable();
				}
			}
		}

		/// <summary>
		/// Splits off the first word as seconds and runs the rest once after that delay. Example:
		/// "2 Statistics" gives time 2 and command "Statistics". Input with fewer than two words
		/// does nothing.
		/// </summary>
		public void ConsoleDelayCommand(string arguments)
		{
			string[] args = arguments.Split(new char[]{ ' ' });
			if (args.Length < 2)
				return;

			float time = float.Parse(args[0]);

			arguments = arguments.Replace(args[0] + " ", "");

			HOFunctorMgr.Instance.AddFunctor(time, delegate(object arg)
			{
				EngineConsole.Instance.ExecuteString(arguments);
				return 0;
			}, null);
		}

		/// <summary>
		/// Clears World custom serialization values, so keys read in OnAttach do not carry over to
		/// the next window.
		/// </summary>
		protected override void OnDetach()
		{
			base.OnDetach();

			ToggleSceneManager.OnToggle -= ToggleScene;

			if (World.Instance != null)
				World.Instance.ClearAllCustomSerializationValues();
		}

		/// <summary>
		/// While any window besides the HUD is open, the standard cursor is forced. When the real
		/// system cursor is requested the name is emptied. Names for which VirtualFile.Exists is
		/// false become null.
		/// </summary>
		protected void SetCursor(string a_cursorName)
		{
			if (Controls.Count > 1)
				a_cursorName = "HO\\Cursors\\Standart.cur";
			
			if(GameEngineApp.ShowRealSystemCursor)
			{
				a_cursorName = "";
			}

			if (VirtualFile.Exists(a_cursorName) == false)
				a_cursorName = null;

			if (GameEngineApp.Instance.ControlManager != null)
				GameEngineApp.Instance.SystemCursorFileName = a_cursorName;

			EngineApp.Instance.ShowSystemCursor = true;
		}

		/// <summary>
		/// Ignored during cutscenes. In relative mode the mouse delta is stored for OnTick's camera
		/// drag. The highlight is then recomputed for the new cursor position.
		/// </summary>
		protected override void OnMouseMove()
		{
			if (IsCutSceneEnabled())
				return;

			if (EngineApp.Instance.MouseRelativeMode)
			{
				mouseOffset = MousePosition;
			}

			base.OnMouseMove();

			Glow();
		}

		/// <summary>
		/// Picks the node to highlight: only when free camera control is off (or the "pogreb"
		/// toggle is active), the camera is not moving by buttons or flying home, and the cursor is
		/// not over an inventory item unless one is being dragged. Otherwise the node stays null,
		/// which clears the highlight.
		/// </summary>
		void Glow()
		{
			SceneNode node = null;

			if (!GameWindow.Instance.ControlCameraEnabled || togglerActivated)
			{
				if (!(cameraControlByButtons || cameraFlyToHome))
				{
					{
						// not over invertory item, or invertory item is attached
						if (!CursorOverInvertoryItem() || (attachedItem != null))
							// Highlight            
							GetObjectByCursor(ref node);
					}
				}
			}

			HighlightedNode = node;
		}

		/// <summary>
		/// Rewrites all custom serialization values. Inventory items that are not PicItems are
		/// saved first, then PicItems not marked "hidden", all as "commandN" with one running
		/// counter. Pending notes go into serializeList, and an open avatar dialog is saved by
		/// name, texts and emotion.
		/// </summary>
		public override void OnBeforeWorldSave()
		{
			base.OnBeforeWorldSave();

			World.Instance.ClearAllCustomSerializationValues();

			int counter = 0;
			foreach (Control control in hudControl.Controls["Panel"].Controls)
			{
				InvertoryItem item = control as InvertoryItem;
				// The PicItem check here means PicItems can also be seen as InvertoryItem; they
				// are skipped so the second pass saves them with its "hidden" filter.
				if (item != null && !(item is PicItem))
				{
					World.Instance.SetCustomSerializationValue("command" + counter.ToString(), item.Command);

					counter++;
				}
			}

			foreach (Control control in hudControl.Controls["Panel"].Controls)
			{
				PicItem item = control as PicItem;
				if (item != null && item.Command != "hidden")
				{
					World.Instance.SetCustomSerializationValue("command" + counter.ToString(), item.Command);

					counter++;
				}
			}

			//Сохраняем повисшие в воздухе функции из карты
			{
				for (int i = 0; i < GameMap.Instance.notesList.Count; i++)
				{
					GameMap.ScreenNote note = GameMap.Instance.notesList.GetByIndex(i) as GameMap.ScreenNote;
					// Only notes still pending (not Serialized, Executed or Removed) are kept for
					// OnAttach to restore.
					if (note.status != GameMap.NoteStatus.Serialized && note.status != GameMap.NoteStatus.Executed && note.status != GameMap.NoteStatus.Removed)
					{
						GameMap.Instance.serializeList.Add(note);
					}
				}

				if (avatarDialogWin != WindowStatus.WindowHidden)
				{
					World.Instance.SetCustomSerializationValue("avatarDialog", currentDialogName);
					World.Instance.SetCustomSerializationValue("avatarDialogName", hudControl.Controls[currentDialogName].Text);
					World.Instance.SetCustomSerializationValue("avatarDialogMessage", hudControl.Controls[currentDialogName + "\\Message"].Text);
					// The emotion saved is the disabled-avatar control's Name, which
					// SetDisabledAvatar sets to the avatar image name.
					Button avatar = hudControl.Controls["Panel\\Avatar"] as Button;
					if (avatar != null)
						World.Instance.SetCustomSerializationValue("avatarEmotion", avatar.DisableControl.Name);
				}
			}
		}

		/// <summary>
		/// If an NPC dialog window is open, this only hides it. Otherwise the game is paused and
		/// the menu opened; OnControlDetach unpauses when the menu closes.
		/// </summary>
		protected void ShowMainMenu()
		{
			if (menuEnabled == false)
				return;

			foreach (Control c in Controls)
			{
				NPCDialogWindow npcDialogWindow = c as NPCDialogWindow;
				if (npcDialogWindow != null)
				{
					npcDialogWindow.Hide();
					return;
				}
			}

			pause = true;
			Controls.Add(new HOMenuWindow());
		}

		/// <summary>
		/// Unless help is in WaitForDownTime, finds the visible, enabled, uncollected collectable
		/// with the highest HelpIndex (the first found wins ties, and a negative index gives no
		/// hint). It spawns an HOHelp marker there and starts a 20 s cooldown. HelpUsed is counted
		/// on every call, even when no hint is shown.
		/// </summary>
		protected void DoHelp()
		{
			if (GameMap.Instance.HelpStatus != GameMap._HelpStatus.WaitForDownTime)
			{
				//Find enabled and not collected objects
				HOCollected insertObject = null;
				List<HOCollected> objectsToCollect = new List<HOCollected>();
				foreach (Entity entity in Map.Instance.Children)
				{
					HOCollected tmp = entity as HOCollected;
					if (tmp != null)
					{
						if ((tmp.Visible) && (tmp.Enabled) && (tmp.Collected == false))
						{
							if (insertObject == null)
								insertObject = tmp;
							else
							{
								// Strictly greater, so for indexes 2, 5, 5 the first object with 5
								// is chosen.
								if (tmp.HelpIndex > insertObject.HelpIndex)
									insertObject = tmp;
							}
						}
					}
				}

				if ((insertObject != null) && (insertObject.HelpIndex >= 0))
				{
					HOHelp hoHelp = (HOHelp)Entities.Instance.Create("HOHelp", Map.Instance);
					hoHelp.Position = insertObject.Position;

					// This object type supplies its marker position through GetPosition rather
					// than Position.
					if (insertObject is HOKranVertolet)
						hoHelp.Position = insertObject.GetPosition();

					hoHelp.PostCreate();

					// A previous marker on the same object is hidden before being replaced.
					if (insertObject.Help != null)
						insertObject.Help.HideHelp();

					insertObject.Help = hoHelp;

					GameMap.Instance.HelpStatus = GameMap._HelpStatus.Helping;
					// The 20 s here matches the t / 20 scale OnTick uses to draw the HelpFade bar.
					GameMap.Instance.HelpNextTime = GameMap.Instance.Time + 20;
					hudControl.Controls["Panel\\Help"].Enable = false;
					hudControl.Controls["Panel\\HelpFade"].Visible = true;
				}
			}
			else
			{
				// In WaitForDownTime the stored HelpDisableString is passed to GameMap instead of
				// showing a hint.
				GameMap.Instance.OnHelpDisabled(GameMap.Instance.HelpDisableString);
			}
			GameMap.Instance.HelpUsed++;
		}

		/// <summary>
		/// Sends the skip button's current label, set by Skip, to GameMap and counts it as a help
		/// use.
		/// </summary>
		protected void DoSkip()
		{
			Control c = hudControl.Controls["Panel\\SkipButton"];
			if (c != null)
			{
				GameMap.Instance.OnSkip(c.Text);
				GameMap.Instance.HelpUsed++;
			}
		}

		/// <summary>
		/// Debug listing: the lines pass through the screen-message queue and, matching no command
		/// prefix, end up as on-screen text.
		/// </summary>
		protected void ShowAllEnabledObjects()
		{
			foreach (Entity entity in Map.Instance.Children)
			{
				HOCollected tmp = entity as HOCollected;
				if (tmp != null)
				{
					if ((tmp.Visible) && (tmp.Enabled))
					{
						GameMap.Instance.AddScreenMessage("object : " + entity.Name + "   helpIndex : " + tmp.HelpIndex);
					}
				}
			}
		}

		protected void ShowAllNotes()
		{
			for (int i = 0; i < GameMap.Instance.notesList.Count; i++)
			{
				GameMap.ScreenNote note = GameMap.Instance.notesList.GetByIndex(i) as GameMap.ScreenNote;
				GameMap.Instance.AddScreenMessage(note.key + "   " + note.text);
			}
		}

		/// <summary>
		/// Closes any dialog instantly, then clicks the object DoHelp would point at, without
		/// DoHelp's HelpIndex &gt;= 0 check.
		/// </summary>
		protected void DoCheat()
		{
			if ((avatarDialogWin == WindowStatus.WindowShown) || (avatarDialogWin == WindowStatus.WindowFadeOn) || (avatarDialogWin == WindowStatus.WindowFadeOff))
				FastHideDialog(currentDialogName);

			HOCollected insertObject = null;
			foreach (Entity entity in Map.Instance.Children)
			{
				HOCollected tmp = entity as HOCollected;
				if (tmp != null)
				{
					if ((tmp.Visible) && (tmp.Enabled) && (tmp.Collected == false))
					{
						if (insertObject == null)
							insertObject = tmp;
						else
						{
							if (tmp.HelpIndex > insertObject.HelpIndex)
								insertObject = tmp;
						}
					}
				}
			}

			if (insertObject != null)
				insertObject.OnClick();
		}

		/// <summary>
		/// Interpolates each RGBA channel through Vec4.Lerp. Example: (0,0,0,1) to (1,1,1,1) with f
		/// 0.25 gives (0.25,0.25,0.25,1).
		/// </summary>
		public ColorValue ColorLerp(ColorValue a, ColorValue b, float f)
		{
			Vec4 c = a.ToVec4();
			Vec4 d = b.ToVec4();
			Vec4 vector = Vec4.Lerp(c, d, f);
			ColorValue result;
			result.Red = vector.X;
			result.Green = vector.Y;
			result.Blue = vector.Z;
			result.Alpha = vector.W;
			return result;
		}

		public ColorValue ColorLerp(ColorValueRange r, float f)
		{
			return ColorLerp(r.Minimum, r.Maximum, f);
		}

		/// <summary>
		/// Closing a menu, save or load window ends the pause. Closing the map window shows any
		/// statistics windows. Closing a puzzle re-enables the menu only if the skip button is
		/// hidden, since a visible skip button keeps the menu disabled.
		/// </summary>
		protected override void OnControlDetach(Control control)
		{
			base.OnControlDetach(control);

			if (control is HOSaveWindow || control is HOLoadWindow || control is HOMenuWindow)
				pause = false;

			if (control is HOMapWindow)
			{
				foreach (Control c in Controls)
				{
					HOStatisticsWindow window = c as HOStatisticsWindow;
					if (window != null)
						window.Visible = true;
				}
			}

			if (control is PuzzleTemplate)
			{
				Control c = hudControl.Controls["Panel\\SkipButton"];
				if (c != null)
					if (c.Visible == false)
						MenuEnable();
			}
		}

		/// Инстанцирует только наследников Form
		static System.Windows.Forms.Form CreateInstance(string assemblyFileName)
		{
			// Loads the assembly, takes the first type whose direct base class is Form, and
			// returns the value of its static Instance property. Failures are printed to the
			// console and give null.
			try
			{
				Assembly assembly = AssemblyUtils.LoadAssemblyByRealFileName(assemblyFileName);

				Type instanceType = null;
				foreach (Type type in assembly.GetTypes())
				{
					if (type.BaseType == typeof(System.Windows.Forms.Form))
					{
						instanceType = type;
						break;
					}
				}
				if (instanceType == null)
				{
					EngineConsole.Instance.Print("Cannot find class. ");
					return null;
				}

				PropertyInfo pi = instanceType.GetProperty("Instance");
				return (System.Windows.Forms.Form)pi.GetValue(null, null);
			}
			catch (Exception e)
			{
				String msg = String.Format("Load assembly failed \"{0}\" ({1})", assemblyFileName, e.Message);
				EngineConsole.Instance.Print(msg);
				return null;
			}
		}

		protected override bool OnKeyDown(KeyEvent e)
		{
			// While any other window is open, keys go only to the base handler, so Esc, Space and
			// cheat keys do nothing here.
			if (ControlsIsActive())
				return base.OnKeyDown(e);

			if (e.Key == EKeys.Escape) // Esc
			{
				if (IsCutSceneEnabled() == false)
					ShowMainMenu();
				return true;
			}
			if (e.Key == EKeys.Space) // space
			{
				Controls.Add(new HOPauseWindow());
				return true;
			}

			// Cheat keys: F1 menu, F5 external debug form, Q object list, H help, C auto-click, F3
			// level end, F4 mode select, F7 free camera.
			if (GameEngineApp.Instance.Cheats)
			{
				if (e.Key == EKeys.F1) // F1
					Controls.Add(new MenuWindow());

				if (e.Key == EKeys.F5) // F5
				{
					EngineApp.Instance.ShowSystemCursor = true;
					System.Windows.Forms.Form form = CreateInstance("DebugWindow.dll");
					if (form != null)
						form.Show();
				}

				if (e.Key == EKeys.Q) // Q
					ShowAllEnabledObjects();

				if (e.Key == EKeys.H) // H
					DoHelp();

				if (e.Key == EKeys.C) // C
					DoCheat();

				if (e.Key == EKeys.F3) // F3
				{
					EngineConsole.Instance.ExecuteString("LevelFinished");
				}

				if (e.Key == EKeys.F4) // F4
					Controls.Add(new HOSelectModeWindow());

				if (e.Key == EKeys.F7) // F7
				{
					FreeCameraEnabled = !FreeCameraEnabled;
					return true;
				}
			}

			return base.OnKeyDown(e);
		}

		/// <summary>
		/// Wheel up zooms in only from ZoomOff and wheel down zooms out only from ZoomOn; turns
		/// during an animation are ignored.
		/// </summary>
		protected override bool OnMouseWheel(int delta)
		{
			if ((delta > 0) && (zoom == ZoomState.ZoomOff))
				ZoomInc();
			else if ((delta < 0) && (zoom == ZoomState.ZoomOn))
				ZoomDec();

			return base.OnMouseWheel(delta);
		}

		protected override bool OnMouseDown(EMouseButtons button)
		{
			// During a cutscene, holding any button runs time and sound pitch at 4x; OnMouseUp
			// returns both to 1x.
			if (IsCutSceneEnabled())
			{
				EngineApp.Instance.TimeScale = 4.0f;
				SoundWorld.Instance.MasterChannelGroup.Pitch = 4.0f;
				return false;
			}

			// This first switch runs even while other windows are open: cursor change, dropping
			// the dragged item, and middle-button zoom toggling.
			switch (button)
			{
				case EMouseButtons.Left:
					currentDefaultCursor = "HO\\Cursors\\Standart-Click.cur";
					break;
				case EMouseButtons.Right:
					if(attachedItem != null)
					{
						// Right click returns a dragged inventory item to its stored slot position
						// m_pos and resets the game cursor to "none".
						attachedItem.Position = attachedItem.m_pos;
						attachedItem = null;
						GameMap.Instance.Cursor = "none";
					}
					break;
				case EMouseButtons.Middle:
					if (zoom == ZoomState.ZoomOff)
						ZoomInc();
					else if (zoom == ZoomState.ZoomOn)
						ZoomDec();
					break;
				default:
					break;
			}

			if (ControlsIsActive())
				return base.OnMouseDown(button);

			// Scene interaction, reached only when no other window is open.
			switch (button)
			{
				case EMouseButtons.Left:
					// A left click while the dialog is fully shown only starts closing it.
					if (avatarDialogWin == WindowStatus.WindowShown)
					{
						avatarDialogWin = WindowStatus.WindowFadeOff;
						showDialogTime = GameMap.Instance.Time;
						return true;
					}

					// AddGlow(null) clears all glow before the click is resolved.
					AddGlow(null);

					SceneNode node = null;
					HOCollected obj = GetObjectByCursor(ref node);
					if (obj != null)
					{
						obj.OnClick();
						return true;
					}

					// A click that hits no object plays the miss sound, unless it lands on the HUD
					// panel.
					bool click = true;
					Control control = hudControl.Controls["Panel"];
					Vec2 pos = EngineApp.Instance.MousePosition;
					if (control != null)
					{
						Rect rect = control.GetScreenRectangle();
						if (rect.IsContainsPoint(pos))
							click = false;
					}
					if (click)
					{
						(GameEngineApp.Instance.ControlManager as ControlManager).PlaySound("HO/Sounds/main_item_bad_click.ogg");
					}
					break;

				case EMouseButtons.Right:
					if (GameWindow.Instance.ControlCameraEnabled == false)
					{
						// Right drag turns on relative mouse mode for camera dragging, zooming out
						// first; OnMouseUp ends the mode and restores zoom.
						EngineApp.Instance.MouseRelativeMode = true;
						ReZoom(false);
					}
					break;
			}

			return base.OnMouseDown(button);
		}

		protected override bool OnMouseUp(EMouseButtons button)
		{
			if (IsCutSceneEnabled())
			{
				EngineApp.Instance.TimeScale = 1.0f;
				SoundWorld.Instance.MasterChannelGroup.Pitch = 1.0f;
				return false;
			}

			// Restores the normal cursor after the left-button click variant.
			if (button == EMouseButtons.Left)
				currentDefaultCursor = "HO\\Cursors\\Standart.cur";

			if (ControlsIsActive())
				return base.OnMouseUp(button);

			switch (button)
			{
				case EMouseButtons.Right:
					EngineApp.Instance.MouseRelativeMode = false;
					// Zooms back in if zoom was on when the drag started.
					ReZoom(true);
					break;
				default:
					break;
			}

			return base.OnMouseUp(button);
		}

		/// <summary>
		/// ReZoom(false) zooms out from ZoomOn and remembers it; ReZoom(true) zooms back in only if
		/// that was remembered and zoom is now fully off. If the zoom-out is still running,
		/// zoomRepeat stays set until a later ReZoom(true).
		/// </summary>
		void ReZoom(bool zoomOn)
		{
			if (zoomOn)
			{
				if (zoomRepeat == true)
				{
					if (zoom == ZoomState.ZoomOff)
					{
						zoomRepeat = false;
						ZoomInc();
					}
				}
			}
			else
			{
				if (zoom == ZoomState.ZoomOn)
				{
					zoomRepeat = true;
					ZoomDec();
				}
			}
		}

		/// <summary>
		/// True when windows besides the HUD exist, unless one of the child controls has a name
		/// containing "shahta"; such a window leaves scene input working.
		/// </summary>
		bool ControlsIsActive()
		{
			if (Controls.Count != 1)
			{
				bool found = true;
				foreach (Control control in Controls)
				{
					if (control.Name.ToLower().Contains("shahta"))
					{
						found = false;
						break;
					}
				}

				return found;
			}

			return false;
		}

		/// <summary>
		/// Grows bubble controls Panel\Bubble1 to Bubble7 and then the dialog itself in sequence.
		/// Element c starts at progress c/10 and is full at (c+1)/10, with progress being twice the
		/// game time since showDialogTime. At progress 1 (0.5 s) FastShowDialog finishes it. The
		/// avatar button stays disabled meanwhile.
		/// </summary>
		protected void ShowDialog(string dialogName)
		{
			float deltaTime = (GameMap.Instance.Time - showDialogTime) * 2;

			Button avatar = hudControl.Controls["Panel\\Avatar"] as Button;
			if (avatar != null)
				avatar.Enable = false;

			if (deltaTime < 1.0f)
			{
				for (int c = 1; c <= 8; c++)
				{
					// Example: 0.25 s after the start the progress is 0.5, so bubbles 1 to 4 are
					// at factor 1, bubble 5 at 0 and hidden, and the dialog (c = 8) still hidden.
					float factor = deltaTime * 10 - c;
					if (factor > 1.0f) factor = 1.0f;
					string name;
					if (c < 8)
						name = "Panel\\Bubble" + c.ToString();
					else
						name = dialogName;
					if (factor > 0.0f)
					{
						hudControl.Controls[name].Visible = true;
						Rect rect = hudControl.Controls[name].BackTextureCoord;
						// Texture coordinates run from 1 - 1/factor to 1/factor: factor 0.5 gives
						// -1 to 2, and factor 1 gives exactly 0 to 1.
						rect.Bottom = 1.0f / factor;
						rect.Top = 1.0f - 1.0f / factor;
						rect.Left = 1.0f - 1.0f / factor;
						rect.Right = 1.0f / factor;
						hudControl.Controls[name].BackTextureCoord = rect;
						{
							// The message text and close button follow only the dialog's own
							// factor; while only bubbles are growing they are kept transparent.
							if (c == 8)
							{
								Control messageControl = hudControl.Controls[dialogName + "\\" + "Message"];
								ColorValue color = messageControl.ColorMultiplier;
								color.Alpha = factor;
								messageControl.ColorMultiplier = color;

								Control close = hudControl.Controls[dialogName + "\\" + "Close"];
								if (close != null)
								{
									color = close.ColorMultiplier;
									color.Alpha = factor;
									close.ColorMultiplier = color;
								}
							}
							else
							{
								Control messageControl = hudControl.Controls[dialogName + "\\" + "Message"];
								ColorValue color = messageControl.ColorMultiplier;
								color.Alpha = 0.0f;
								messageControl.ColorMultiplier = color;

								Control close = hudControl.Controls[dialogName + "\\" + "Close"];
								if (close != null)
								{
									color = close.ColorMultiplier;
									color.Alpha = 0.0f;
									close.ColorMultiplier = color;
								}
							}
						}
					}
					else
						hudControl.Controls[name].Visible = false;
				}
			}
			else
			{
				FastShowDialog(dialogName);
				avatarDialogWin = WindowStatus.WindowShown;
				Control messageControl = hudControl.Controls[dialogName + "\\" + "Message"];
				ColorValue color = messageControl.ColorMultiplier;
				color.Alpha = 1.0f;
				messageControl.ColorMultiplier = color;
			}
		}

		/// <summary>
		/// Shows all eight elements at full texture range and white colour, and marks the dialog
		/// shown.
		/// </summary>
		protected void FastShowDialog(string dialogName)
		{
			for (int c = 1; c <= 8; c++)
			{
				string name;
				if (c < 8)
					name = "Panel\\Bubble" + c.ToString();
				else
					name = dialogName;

				hudControl.Controls[name].Visible = true;
				hudControl.Controls[name].BackTextureCoord = new Rect(0, 0, 1, 1);
				hudControl.Controls[name].ColorMultiplier = new ColorValue(1, 1, 1);
			}
			avatarDialogWin = WindowStatus.WindowShown;
		}

		/// <summary>
		/// Hides all eight elements at once ("Default" means the current dialog), tells GameMap
		/// which dialog closed by its name text, and re-enables the avatar button.
		/// </summary>
		protected void FastHideDialog(string dialogName)
		{
			if (dialogName == "Default")
				dialogName = currentDialogName;

			for (int c = 1; c <= 8; c++)
			{
				string name;
				if (c < 8)
					name = "Panel\\Bubble" + c.ToString();
				else
					name = dialogName;

				hudControl.Controls[name].Visible = false;
			}

			GameMap.Instance.OnDialogClosed(hudControl.Controls[currentDialogName].Text);
			avatarDialogWin = WindowStatus.WindowHidden;
			Button avatar = hudControl.Controls["Panel\\Avatar"] as Button;
			if (avatar != null)
				avatar.Enable = true;
		}

		/// <summary>
		/// Reverse of ShowDialog, driven by OnTick while in WindowFadeOff. "Default" also starts
		/// the fade-out from now. Element c begins shrinking at progress c/10, bubble 1 first, and
		/// elements whose turn has not come stay visible. At progress 1 FastHideDialog ends it.
		/// </summary>
		public void HideDialog(string dialogName)
		{
			if (dialogName == "Default")
			{
				dialogName = currentDialogName;
				avatarDialogWin = WindowStatus.WindowFadeOff;
				showDialogTime = GameMap.Instance.Time;
			}

			float deltaTime = (GameMap.Instance.Time - showDialogTime) * 2;

			if (deltaTime < 1.0f)
			{
				for (int c = 1; c <= 8; c++)
				{
					float factor = deltaTime * 10 - c;
					if (factor > 1.0f) factor = 1.0f;
					string name;
					if (c < 8)
						name = "Panel\\Bubble" + c.ToString();
					else
						name = dialogName;
					if (factor > 1.0f)
						hudControl.Controls[name].Visible = false;
					else if (factor > 0.0f)
					{
						// Inverts the factor so the element shrinks as progress rises.
						factor = (1.0f - factor);
						hudControl.Controls[name].Visible = true;
						Rect rect = hudControl.Controls[name].BackTextureCoord;
						rect.Bottom = 1.0f / factor;
						rect.Top = 1.0f - 1.0f / factor;
						rect.Left = 1.0f - 1.0f / factor;
						rect.Right = 1.0f / factor;
						hudControl.Controls[name].BackTextureCoord = rect;
						{
							if (c == 8)
							{
								Control messageControl = hudControl.Controls[dialogName + "\\" + "Message"];
								ColorValue color = messageControl.ColorMultiplier;
								color.Alpha = factor;
								messageControl.ColorMultiplier = color;

								Control close = hudControl.Controls[dialogName + "\\" + "Close"];
								if (close != null)
								{
									color = close.ColorMultiplier;
									color.Alpha = factor;
									close.ColorMultiplier = color;
								}
							}
							else
							{
								Control messageControl = hudControl.Controls[dialogName + "\\" + "Message"];
								ColorValue color = messageControl.ColorMultiplier;
								color.Alpha = 1.0f;
								messageControl.ColorMultiplier = color;

								Control close = hudControl.Controls[dialogName + "\\" + "Close"];
								if (close != null)
								{
									color = close.ColorMultiplier;
									color.Alpha = 1.0f;
									close.ColorMultiplier = color;
								}
							}
						}
					}
					else hudControl.Controls[name].Visible = true;
				}
			}
			else
			{
				FastHideDialog(dialogName);
			}
		}

		/// <summary>
		/// Loads the avatar image from GUI\MyGUI\Avatars\&lt;name&gt;.png into the button's
		/// normal-state control and returns true. A missing file clears that texture and returns
		/// false.
		/// </summary>
		protected bool SetAvatar(string a_name)
		{
			Button avatar = hudControl.Controls["Panel\\Avatar"] as Button;
			string avatarImage = "GUI\\MyGUI\\Avatars\\" + a_name + ".png";
			if (avatar != null)
			{
				Control avatarBack = avatar.DefaultControl;
				if (VirtualFile.Exists(avatarImage))
				{
					avatarBack.BackTexture = TextureManager.Instance.Load(avatarImage, Texture.Type.Type2D);
					return true;
				}
				avatarBack.BackTexture = null;
			}

			return false;
		}

		/// <summary>
		/// Same as SetAvatar for the disabled-state image, which is what shows while a dialog
		/// disables the button. The name is also stored on the control so OnBeforeWorldSave can
		/// save it as the emotion.
		/// </summary>
		protected bool SetDisabledAvatar(string a_name)
		{
			Button avatar = hudControl.Controls["Panel\\Avatar"] as Button;
			string avatarImage = "GUI\\MyGUI\\Avatars\\" + a_name + ".png";
			if (avatar != null)
			{
				Control avatarBack = avatar.DisableControl;
				if (VirtualFile.Exists(avatarImage))
				{
					// This Name is saved as "avatarEmotion" and restored in OnAttach.
					avatarBack.Name = a_name;
					avatarBack.BackTexture = TextureManager.Instance.Load(avatarImage, Texture.Type.Type2D);
					return true;
				}
				avatarBack.BackTexture = null;
			}

			return false;
		}

		/// <summary>
		/// Functors run first, even while paused or without a map. Game time, the clock, help,
		/// blink and dialog animation update even with windows open, but screen messages and camera
		/// curve motion only when the HUD is the sole control.
		/// </summary>
		protected override void OnTick(float delta)
		{
			base.OnTick(delta);

			HOFunctorMgr.Instance.ProcessFunctors(delta);

			if (GameMap.Instance == null)
				return;

			ProcessGlow();

			if (pause == false)
			{
				if (GameMap.Instance != null)
					GameMap.Instance.Time += delta;
				else // Impossible
					return;
			}

			//анимации курсора и дядьки-хелпера
			cursorAniTime += delta;
			if (cursorAniTime > 0.4f)
				cursorAniTime -= 0.4f;

			// Blink cycle: under 0.2 s Blink1, under 0.4 s Blink2, under 0.6 s Blink1, then
			// Standart; it resets to 0 after 5 s.
			blinkerAniTime += delta;
			if (blinkerAniTime < 0.2f)
			{
				SetAvatar("Blink1");
			}
			else if (blinkerAniTime < 0.4f)
			{
				SetAvatar("Blink2");
			}
			else if (blinkerAniTime < 0.6f)
			{
				SetAvatar("Blink1");
			}
			else
			{
				SetAvatar("Standart");
			}
			if (blinkerAniTime > 5.0f)
				blinkerAniTime = 0.0f;

			//обновляем время
			int gameTime = (int)GameMap.Instance.Time;
			// Example: 3725 s shows as 1:02:05; 125 s has no hour part and shows as 02:05.
			int gameTimeH = gameTime / (60 * 60);
			int gameTimeM = (gameTime % (60 * 60)) / 60;
			int gameTimeS = (gameTime % (60 * 60)) % 60;
			string time;
			if (gameTimeH > 0)
				time = LanguageManager.Instance.Translate("UI", "Time:") + gameTimeH.ToString("0") + ":" + gameTimeM.ToString("00") + ":" + gameTimeS.ToString("00");
			else
				time = LanguageManager.Instance.Translate("UI", "Time:") + gameTimeM.ToString("00") + ":" + gameTimeS.ToString("00");
			hudControl.Controls["Panel\\Time"].Text = time;

			//обновляем индикатор Help
			if (GameMap.Instance.HelpStatus != GameMap._HelpStatus.Unavaliable)
			{
				// When the cooldown ends, a Helping status becomes Unavaliable and any other
				// status becomes WaitForDownTime, and the Help button is enabled again.
				if (GameMap.Instance.Time > GameMap.Instance.HelpNextTime)
				{
					if (GameMap.Instance.HelpStatus == GameMap._HelpStatus.Helping)
						GameMap.Instance.HelpStatus = GameMap._HelpStatus.Unavaliable;
					else
						GameMap.Instance.HelpStatus = GameMap._HelpStatus.WaitForDownTime;
					hudControl.Controls["Panel\\Help"].Enable = true;
					hudControl.Controls["Panel\\HelpFade"].Visible = false;
				}
				else
				{
					hudControl.Controls["Panel\\Help"].Enable = false;
					hudControl.Controls["Panel\\HelpFade"].Visible = true;
					// Remaining cooldown t sets the fade bar: height 1.9 * t and texture bottom t
					// / 20. Example: t = 10 gives height 19 and bottom 0.5.
					float t = GameMap.Instance.HelpNextTime - GameMap.Instance.Time;
					Control.ScaleValue scale = hudControl.Controls["Panel\\HelpFade"].Size;
					Vec2 length = scale.Value;
					length.Y = 1.9f * t;
					scale.Value = length;
					hudControl.Controls["Panel\\HelpFade"].Size = scale;

					Rect rect = hudControl.Controls["Panel\\HelpFade"].BackTextureCoord;
					rect.Bottom = t / 20.0f; // Time of helping in seconds
					hudControl.Controls["Panel\\HelpFade"].BackTextureCoord = rect;
				}
			}

			//обновляем показ дядьки-хелпера
			if (avatarDialogWin == WindowStatus.WindowFadeOn)
			{
				ShowDialog(currentDialogName);
			}
			if (avatarDialogWin == WindowStatus.WindowFadeOff)
			{
				HideDialog(currentDialogName);
			}

			//если есть дочерние контролы - игра заморожена
			if (Controls.Count != 1)
				return;

			//обновляем экранные сообщения
			for (int i = 0; i < screenMessages.Count; i++)
			{
				// RemoveAt followed by i-- keeps the index on the element that moved into slot i.
				screenMessages[i].timeRemaining -= delta;
				if (screenMessages[i].timeRemaining <= 0)
				{
					screenMessages.RemoveAt(i);
					i--;
				}
			}

			//Рассчитываем, насколько сместилась карта от мышки
			if ((EngineApp.Instance.MouseRelativeMode) || (cameraControlByButtons) || (cameraFlyToHome))
			{
				// Curve time moves only with zoom fully off; ReZoom(false) at the start of
				// movement triggers the zoom-out, so motion begins after it finishes.
				if (zoom == ZoomState.ZoomOff)
				{
					//не дергаемся
					if (EngineApp.Instance.MouseRelativeMode)
					{
						// Horizontal mouse movement in relative mode becomes curve time at a scale
						// of 300 per second.
						GameMap.Instance.CurrentCameraCurveTime += mouseOffset.X * 300 * delta;
						mouseOffset.X = 0;
						mouseOffset.Y = 0;
					}

					if (cameraControlByButtons)
					{
						// The old and new times are ordered so a crossing test works in both
						// directions. Example: at 60 fps the step is 0.01 * 300 / 60 = 0.05, so
						// moving from 1.98 to 2.03 crosses a point at 2.0. The time snaps there,
						// the motion ends and zoom is restored.
						double oldTime = GameMap.Instance.CurrentCameraCurveTime;
						GameMap.Instance.CurrentCameraCurveTime += mapCameraCurveTimeDelta * 300 * delta;
						double newTime = GameMap.Instance.CurrentCameraCurveTime;
						if (oldTime > GameMap.Instance.CurrentCameraCurveTime)
						{
							newTime = oldTime;
							oldTime = GameMap.Instance.CurrentCameraCurveTime;
						}

						if (mapCameraCurve != null)
						{
							// Every crossed point is checked, so if one step crossed several, the
							// last one in Points order is where the time snaps.
							foreach (MapCurvePoint point in mapCameraCurve.Points)
							{
								if (oldTime < point.Time)
									if (newTime > point.Time)
									{
										//делаем таймаут для того, чтобы не пробежать точку
										cameraControlByButtons = false;

										ReZoom(true);
										GameMap.Instance.CurrentCameraCurveTime = point.Time;
									}
							}
						}
					}

					//flyToHome
					if (cameraFlyToHome)
					{
						// Moves 5 units per second toward the default time and snaps to it once
						// passed. Starting exactly at the default, the else branch overshoots once
						// and snaps back, ending the flight.
						if (GameMap.Instance.CurrentCameraCurveTime > GameMap.Instance.DefaultCameraCurveTime)
						{
							GameMap.Instance.CurrentCameraCurveTime -= 5.0f * delta;
							if (GameMap.Instance.CurrentCameraCurveTime < GameMap.Instance.DefaultCameraCurveTime)
							{
								cameraFlyToHome = false;

								ReZoom(true);
								GameMap.Instance.CurrentCameraCurveTime = GameMap.Instance.DefaultCameraCurveTime;
							}
						}
						else
						{
							GameMap.Instance.CurrentCameraCurveTime += 5.0f * delta;
							if (GameMap.Instance.CurrentCameraCurveTime > GameMap.Instance.DefaultCameraCurveTime)
							{
								cameraFlyToHome = false;

								ReZoom(true);
								GameMap.Instance.CurrentCameraCurveTime = GameMap.Instance.DefaultCameraCurveTime;
							}
						}
					}

					//fix time
					if (mapCameraCurve != null)
					{
						// Keeps curve time inside the curve's time range after any of the
						// movements above.
						Range timeRange = mapCameraCurve.GetCurveTimeRange();
						if (GameMap.Instance.CurrentCameraCurveTime < timeRange.Minimum)
							GameMap.Instance.CurrentCameraCurveTime = timeRange.Minimum;
						else if (GameMap.Instance.CurrentCameraCurveTime > timeRange.Maximum)
							GameMap.Instance.CurrentCameraCurveTime = timeRange.Maximum;
					}
				}
			}

			// camera animation
			if (delta > 0.5f) delta = 0.5f;
			// Delta is capped at 0.5 first, so a long frame cannot skip several wraps; at half
			// speed one wrap of PI takes about 6.3 s.
			cameraOffset += delta * 0.5f;
			if (cameraOffset > MathFunctions.PI)
			{
				cameraOffset -= MathFunctions.PI;
				v2 = v1;
				v1 = new Vec3(World.Instance.Random.NextFloatCenter(), World.Instance.Random.NextFloatCenter(), World.Instance.Random.NextFloatCenter());
			}
		}

		/// <summary>
		/// False when no CutSceneManager exists.
		/// </summary>
		public bool IsCutSceneEnabled()
		{
			return CutSceneManager.Instance != null && CutSceneManager.Instance.CutSceneEnable;
		}

		/// <summary>
		/// A cutscene camera wins when the manager supplies one. Otherwise the pose comes from the
		/// curve at the current time, with FOV halfway between the curve's and the map's, or a
		/// fixed pose when there is no curve. It also records a world point in front of the
		/// inventory panel, and while zoom is not off moves the camera toward the mouse.
		/// </summary>
		protected override void OnGetCameraTransform(out Vec3 position, out Vec3 forward, out Vec3 up, ref Degree cameraFov)
		{
			if (IsCutSceneEnabled() && CutSceneManager.Instance.GetCamera(out position, out forward, out up, out cameraFov))
			{
				if (cameraFollowObject && followObject != null)
				{
					Vec3 pos = followObject.Position;
					forward = pos - position;
					forward = forward.GetNormalize();
				}
				return;
			}

			Degree curveFov;
			if (mapCameraCurve != null)
			{
				mapCameraCurve.CalculateCameraPositionByTime(GameMap.Instance.CurrentCameraCurveTime, out position, out forward, out up, out curveFov);
				// Example: curve FOV 40 and map FOV 60 give 50.
				cameraFov = (curveFov + Map.Instance.Fov) / 2;

				Control panel = hudControl.Controls["Panel\\Invertory"];
				if (panel != null)
				{
					// GameMap.InvertoryPos becomes the point 30 units along the camera ray through
					// the centre of the inventory panel.
					Vec2 pos = panel.GetScreenPosition() + panel.GetScreenSize() / 2;
					Ray r = RendererWorld.Instance.DefaultCamera.GetCameraToViewportRay(pos);
					float distance = 30;
					r.Direction = r.Direction.GetNormalize();
					GameMap.Instance.InvertoryPos = r.GetPointOnRay(distance);
				}

				if (cameraFollowObject && followObject != null)
				{
					// When following, the position comes from the curve entity's own Position, not
					// from the pose computed at the current curve time.
					position = mapCameraCurve.Position;
					Vec3 pos = followObject.Position;
					forward = pos - position;
					forward = forward.GetNormalize();
				}
			}
			else
			{
				// Without a curve the camera sits at the origin looking along X with Z up, and
				// InvertoryPos is a fixed offset from it.
				position = Vec3.Zero;
				forward = Vec3.XAxis;
				up = Vec3.ZAxis;
				GameMap.Instance.InvertoryPos = position + new Vec3(5f, 3, -2.8f);
			}

			//camera Zoom
			if (zoom != ZoomState.ZoomOff && mapCameraCurve != null)
			{
				// While zoomed, the camera is placed from the raw curve again, overwriting the
				// averaged FOV and follow-object aim computed above. A map without a curve is not
				// zoomed.
				mapCameraCurve.CalculateCameraPositionByTime(GameMap.Instance.CurrentCameraCurveTime, out position, out forward, out up, out GameWindow.fov);
				mapCameraCurve.CalculateCurveRotationByTime(GameMap.Instance.CurrentCameraCurveTime);

				//кверх не надо
				Control c = hudControl.Controls["Panel"];
				// The mouse point used for zoom is clamped to X of at least 0.8 × the panel's
				// screen width, up to 1, and Y from 0 to 1. Example: a panel 0.2 wide gives a
				// minimum X of 0.16.
				Vec2 bound = new Vec2(0, 0);
				if (c != null)
					bound = c.GetScreenSize() * 0.8f;

				//крайние позиции не надо
				Vec2 pos = EngineApp.Instance.MousePosition;
				if (pos.X < bound.X)
					pos.X = bound.X;
				if (pos.X > 1)
					pos.X = 1;

				if (pos.Y < 0)
					pos.Y = 0;
				if (pos.Y > 1)
					pos.Y = 1;

				Camera camera = RendererWorld.Instance.DefaultCamera;
				// The camera is placed at the raw curve position before building the mouse ray, so
				// the ray starts there.
				camera.Position = position;
				camera.GetCameraToViewportRay(new Vec2(0.5f, 0.5f));
				Ray mouseRay = camera.GetCameraToViewportRay(pos);
				cameraFov = (GameWindow.fov + Map.Instance.Fov) / 2;

				float distance = 50;
				Vec3 mousePos = mouseRay.Origin + mouseRay.Direction.GetNormalize() * distance;
				// The zoomed camera is the curve position pushed zoomFactor units toward the point
				// under the (clamped) mouse; at full zoom that is 20 units.
				position = mouseRay.Origin + mouseRay.Direction.GetNormalize() * zoomFactor;

				RendererWorld.Instance.DefaultCamera.Position = position;
			}
		}

		#region Invertory

		/// <summary>
		/// A resize rebuilds GameMap's notes and tells every puzzle window, so screen-space layouts
		/// are recomputed.
		/// </summary>
		protected override void OnResize()
		{
			base.OnResize();

			GameMap.Instance.ResetNotes();
			PuzzleTemplate.NotifyAll(NotifyEvent.OnResize);
		}

		/// <summary>
		/// Pixel-precise hit test: true only when a mask exists for the control's texture name and
		/// the mask is set at the control's mouse position; with no mask the result is false.
		/// </summary>
		protected bool PixelCollisionDetect(Control a_control)
		{
			TextureMaskManager.Mask mask = TextureMaskManager.GetMask(a_control.BackTexture.Name);
			if (mask != null)
			{
				if (mask.GetValue(a_control.MousePosition))
					return true;
			}

			return false;
		}

		protected override void OnRender()
		{
			base.OnRender();

			//позиционирование картинки за мышкой
			if (attachedItem != null)
			{
				// A dragged item is centred on the mouse each frame, in screen units.
				Vec2 cpos = attachedItem.GetScreenPosition();
				Vec2 size = attachedItem.GetScreenSize();
				Vec2 pos = EngineApp.Instance.MousePosition;
				Control.ScaleValue temp = new Control.ScaleValue();
				temp.Value = pos - size * 0.5f;
				temp.Type = Control.ScaleType.Screen;
				attachedItem.Position = temp;
			}

			//функции
			ProcessFunctions();

			//консоль
			while (GameMap.Instance.ScreenMessagesCount() > 0)
			{
				// Drains GameMap's queue in one frame. Messages queued while handling one, such as
				// the counter_add from pic_add, are processed in the same loop. Checks run in
				// order, so exact "wnd:" names match before the generic "wnd:" fallback.
				string cmd = GameMap.Instance.PopScreenMessage();
				// The unmodified text is kept so items can save the command that created them.
				string reprint = cmd;

				if (cmd.StartsWith("Progress:"))
				{
					// Example: "Progress:43" sets the progress bar width to 43.
					cmd = cmd.Replace("Progress:", "");
					Control.ScaleValue scale = hudControl.Controls["Panel\\Progress"].Size;
					Vec2 length = scale.Value;
					length.X = int.Parse(cmd);
					scale.Value = length;
					hudControl.Controls["Panel\\Progress"].Size = scale;
				}
				else if (cmd.StartsWith("help_disabled:"))
				{
					// Help is blocked and this text is what DoHelp reports through
					// GameMap.OnHelpDisabled.
					cmd = cmd.Replace("help_disabled:", "");
					GameMap.Instance.HelpStatus = GameMap._HelpStatus.WaitForDownTime;
					GameMap.Instance.HelpDisableString = cmd;
				}
				else if (cmd.StartsWith("help_enabled"))
				{
					GameMap.Instance.HelpStatus = GameMap._HelpStatus.Helping;
				}

				#region counter
				else if (cmd.StartsWith("counter_add:"))
				{
					cmd = cmd.Replace("counter_add:", "");

					// Format "name, x, y, digit": a digit d loads Digit<d>.png at (x, y). Without
					// a fourth part the picture name is "0".
					string[] command = cmd.Split(new char[]{','});

					Vec2 vec = new Vec2(0, 0);
					string pic = "0";

					if (command.Length >= 3)
					{
						vec.X = int.Parse(command[1]);
						vec.Y = int.Parse(command[2]);
					}
					if (command.Length >= 4)
						pic = "Digit" + command[3].Trim() + ".png";

					PicItem item = new PicItem(vec, pic);
					item.Name = command[0];
					// Saved as a pic_load command, so a load recreates the counter with its
					// current digit picture.
					item.Command = String.Format("pic_load:{0}, {1}, {2}, {3}", command[0], command[1], command[2], pic);

					hudControl.Controls["Panel"].Controls.Add(item);
				}
				else if (cmd.StartsWith("counter_update:"))
				{
					// Format "name, digit". The old picture name kept in Text is replaced in the
					// saved command, so a later save stores the new digit.
					cmd = cmd.Replace("counter_update:", "");

					string[] command = cmd.Split(new char[] { ',' });

					Control c = hudControl.Controls["Panel\\" + command[0]];
					if (c != null)
					{
						PicItem item = c as PicItem;
						if (item != null)
						{
							string ss = item.Text.ToString();
							// Example: "counter_update:key, 3" shows Digit3.png on the counter
							// named "key".
							string s = "Digit" + command[1].Trim() + ".png";
							item.BackTexture = TextureManager.Instance.Load("Gui\\MyGUI\\Pics\\" + s, Texture.Type.Type2D);
							string tmp = item.Command;
							item.Command = tmp.Replace(ss, s);
							item.Text = s;

							// A counter shown as 0 is marked "hidden": it is not saved, so it is not
							// rebuilt on load.
							if (command[1].Trim() == "0")
								item.Command = "hidden";
						}
					}
				}
				else if (cmd.StartsWith("counter_remove:"))
				{
					// Fades the counter out and marks it "hidden", so it is no longer saved.
					cmd = cmd.Replace("counter_remove:", "");
					Control c = hudControl.Controls["Panel\\" + cmd];
					if (c != null)
					{
						PicItem item = c as PicItem;
						if (item != null)
						{
							item.m_status = WindowStatus.WindowFadeOff;
							item.Command = "hidden";
						}
					}
				}
				else if (cmd.StartsWith("counter_fast_remove_all"))
				{
					// Hides every picture item at once instead of fading; their saved commands are
					// left as they are.
					foreach (Control c in hudControl.Controls["Panel"].Controls)
					{
						PicItem item = c as PicItem;
						if (item != null)
						{
							item.m_status = WindowStatus.WindowHidden;
						}
					}
				}
				#endregion
				#region picks
				else if (cmd.StartsWith("pic_add:"))
				{
					cmd = cmd.Replace("pic_add:", "");

					// Format "file, x, y[, count]". With a count, a counter named after the file
					// without ".png" is queued beside the picture.
					string[] command = cmd.Split(new char[]{','});

					Vec2 vec = new Vec2(0, 0);

					if (command.Length >= 3)
					{
						vec.X = int.Parse(command[1]);
						vec.Y = int.Parse(command[2]);
					}

					PicItem item = new PicItem(vec, command[0]);
					item.Command = reprint;
					hudControl.Controls["Panel"].Controls.Add(item);

					//вешаем счетчик
					if (command.Length == 4)
					{
						string up = command[0].Replace(".png", "");
						int num = int.Parse(command[3]);

						//находим центр картинки
						Vec2 pos = new Vec2();
						pos.X = 40;
						// The counter sits at x 40, vertically centred on the picture less 16.
						// Example: y 100 and picture height 64 give 100 + 32 - 16 = 116.
						pos.Y = (int)(vec.Y + item.PicSize.Y * 0.5f - 16);

						GameMap.Instance.AddScreenMessage("counter_add:" + up + ", " + pos.X + ", " + pos.Y + ", " + num);
						// The saved command drops the count, because the counter is saved on its
						// own; loading does not create a second counter.
						item.Command = "pic_add:" + command[0] + ", " + vec.X + ", " + vec.Y;
					}
				}
				else if (cmd.StartsWith("pic_load:"))
				{
					// Recreates a saved picture or counter; the fourth part is the picture file
					// name, "0" when absent.
					cmd = cmd.Replace("pic_load:", "");

					string[] command = cmd.Split(new char[] { ',' });

					Vec2 vec = new Vec2(0, 0);

					if (command.Length >= 3)
					{
						vec.X = int.Parse(command[1]);
						vec.Y = int.Parse(command[2]);
					}

					PicItem item = new PicItem(vec, command.Length >= 4 ? command[3].Trim() : "0");
					item.Command = reprint;
					item.Name = command[0];
					hudControl.Controls["Panel"].Controls.Add(item);
				}
				else if (cmd.StartsWith("pic_remove:"))
				{
					// Fades both the item named exactly and the one named without ".png", which is
					// the counter pic_add created for it.
					cmd = cmd.Replace("pic_remove:", "");

					Control c = hudControl.Controls["Panel\\" + cmd];
					if (c != null)
					{
						PicItem item = c as PicItem;
						if (item != null)
						{
							item.m_status = WindowStatus.WindowFadeOff;
						}
					}

					cmd = cmd.Replace(".png", "");

					Control d = hudControl.Controls["Panel\\" + cmd];
					if (d != null)
					{
						PicItem item = d as PicItem;
						if (item != null)
						{
							item.m_status = WindowStatus.WindowFadeOff;
						}
					}
				}
				else if (cmd.StartsWith("pic_remove_all"))
				{
					cmd = cmd.Replace("pic_remove_all", "");

					foreach (Control c in hudControl.Controls["Panel"].Controls)
					{
						PicItem item = c as PicItem;
						if (item != null)
						{
							item.m_status = WindowStatus.WindowFadeOff;
						}
					}
				}

				#endregion
				#region invertory
				else if (cmd.StartsWith("inv_add:"))
				{
					// Format "file, x, y[, id]". Three parts make a draggable item; a fourth part
					// makes a click item that reports id to GameMap.OnInvertoryItemClick. A sound
					// plays 0.75 s later and 120 sparkle stars are added to the inventory panel.
					cmd = cmd.Replace("inv_add:", "");

					string[] components = cmd.Split(new char[]{','});
					Vec2 vec = new Vec2(0, 0);
					if (components.Length >= 3)
					{
						vec.X = int.Parse(components[1]);
						vec.Y = int.Parse(components[2]);
					}

					HOFunctorMgr.Instance.AddFunctor(0.75f, delegate(object arg)
					{
						(GameEngineApp.Instance.ControlManager as ControlManager).PlaySound("HO/Sounds/main_invertory.ogg");
						return 0.0f;
					}, null);

					InvertoryItem inv_window;
					inv_window = new InvertoryItem(vec, components[0]);
					inv_window.Command = reprint;
					if (components.Length < 4)
						inv_window.MouseDown += delegate(Control sender, EMouseButtons button)
						{
							Vec2 pos = EngineApp.Instance.MousePosition;
							Rect rect = inv_window.GetScreenRectangle();
							if (rect.IsContainsPoint(pos))
							{
								if (button == EMouseButtons.Left)
								{
									// A left click on a drawn pixel picks the item up and sets
									// GameMap.Cursor to the item's Text. Clicking the held item
									// again inside the inventory panel returns it to m_pos through
									// a 0.01 s functor.
									if (PixelCollisionDetect(sender))
									{
										if (attachedItem == null)
										{
											attachedItem = inv_window;
                                            attachedItem.TopMost = true;
											GameMap.Instance.Cursor = attachedItem.Text;
										}
										else if ((attachedItem != null) && (attachedItem == sender))
										{
											Rect rect1 = hudControl.Controls["Panel\\Invertory"].GetScreenRectangle();
											if (rect1.IsContainsPoint(pos))
											{
												HOFunctorMgr.Instance.AddFunctor(0.01f, delegate(object arg)
												{
													attachedItem.Position = attachedItem.m_pos;
													attachedItem = null;
													GameMap.Instance.Cursor = "none";
													return 0.0f;
												}, null);
											}
										}
									}
									else if ((attachedItem != null) && (attachedItem == sender))
									{
										// Clicking the held item on a transparent pixel inside the
										// inventory panel drops it back at once.
										if (hudControl.Controls["Panel\\Invertory"].GetScreenRectangle().IsContainsPoint(pos))
										{
											attachedItem.Position = attachedItem.m_pos;
											attachedItem = null;
											GameMap.Instance.Cursor = "none";
										}
									}
								}
							}
						};
					else
						inv_window.MouseDown += delegate(Control sender, EMouseButtons button)
						{
							Vec2 pos = EngineApp.Instance.MousePosition;
							Rect rect = inv_window.GetScreenRectangle();
							if (rect.IsContainsPoint(pos))
							{
								if (button == EMouseButtons.Left)
								{
									GameMap.Instance.OnInvertoryItemClick(components[3]);
								}
							}
						};

					hudControl.Controls["Panel"].Controls.Add(inv_window);

					for (int i = 0; i < 120; i++)
					{
						// Star colours keep blue at 1, give green a random value, and give red at
						// most the green value.
						float factor = World.Instance.Random.NextFloat();
						float factor2 = World.Instance.Random.NextFloat() * factor;
						ColorValue color = new ColorValue(factor2, factor, 1.0f);
						Vec2 position = new Vec2(World.Instance.Random.NextFloatCenter(), World.Instance.Random.NextFloatCenter());
						EffectStar star = new EffectStar(position, World.Instance.Random.Next(6), color);

						hudControl.Controls["Panel\\Invertory"].Controls.Add(star);
					}
				}
				else if (cmd.StartsWith("inv_reset"))
				{
					// Puts a dragged item back in its slot and resets the game cursor.
					if (attachedItem != null)
					{
						attachedItem.Position = attachedItem.m_pos;
						attachedItem = null;
						GameMap.Instance.Cursor = "none";
					}
				}
				else if (cmd.StartsWith("inv_remove:"))
				{
					// A dragged item is matched by name first, because it may not be found by its
					// Panel path. Removing any found item also clears the drag.
					cmd = cmd.Replace("inv_remove:", "");

					Control c = null;
					if (attachedItem != null)
					{
						if (attachedItem.Name == cmd)
							c = attachedItem;
						else
							c = hudControl.Controls["Panel\\" + cmd];
					}
					else
						c = hudControl.Controls["Panel\\" + cmd];

					if (c != null)
					{
						InvertoryItem item = c as InvertoryItem;
						if (item != null)
						{
							item.m_status = WindowStatus.WindowFadeOff;
							attachedItem = null;
							GameMap.Instance.Cursor = "none";
						}
					}
				}
				#endregion
				#region camera
				else if (cmd.StartsWith("setCamera:"))
				{
					// "name" switches the camera curve now, and "name, seconds" after that delay.
					// An entity that is not a MapCameraCurve gives null, which selects the map's
					// first curve.
					cmd = cmd.Replace("setCamera:", "");
					string l_name = cmd;
					float time = 0.0f;

					string[] components = cmd.Split(new char[] { ',' });
					if (components.Length >= 2)
					{
						l_name = components[0];
						time = float.Parse(components[1]);

						HOFunctorMgr.Instance.AddFunctor(time, delegate(object arg)
						{
							SetMapCameraCurve(Entities.Instance.GetByName(l_name) as MapCameraCurve);
							return 0.0f;
						}, null);
					}
					else
					{
						SetMapCameraCurve(Entities.Instance.GetByName(l_name) as MapCameraCurve);
					}
				}
				#endregion
				#region dialogs
				else if (cmd.StartsWith("Message:"))
				{
					cmd = cmd.Replace("Message:", "");
					// Writes into the dialog currently selected, so the dialog must be chosen
					// before this message arrives.
					Control c = hudControl.Controls[currentDialogName + "\\" + "Message"];
					if (c != null)
					{
						c.Text = cmd;
					}
				}

				else if (cmd.StartsWith("NPCDialog"))
				{
					// Needs exactly four "|"-separated parts: any open NPC dialogs are hidden and
					// a new one is built from parts 1 to 3. Otherwise an error line is shown.
					string[] components = cmd.Split(new char[] { '|' });

					if (components.Length == 4)
					{
						foreach (Control c in Controls)
						{
							NPCDialogWindow npcDialogWindow = c as NPCDialogWindow;
							if (npcDialogWindow != null)
								npcDialogWindow.Hide();
						}

						NPCDialogWindow newNpcDialogWindow = new NPCDialogWindow(components[1], components[2], components[3]);
						Controls.Add(newNpcDialogWindow);
						Controls.SendToBack(newNpcDialogWindow);

						(GameEngineApp.Instance.ControlManager as ControlManager).PlaySound("HO/Sounds/main_dialog.ogg");
					}
					else
						AddScreenMessage("NPC Dialog parse error.");
				}

				else if (cmd.StartsWith("FollowObject:"))
				{
					cmd = cmd.Replace("FollowObject:", "");

					// An unknown name leaves followObject null, and OnGetCameraTransform skips
					// following in that case.
					followObject = Entities.Instance.GetByName(cmd) as MapObject;
					cameraFollowObject = true;
				}
				else if (cmd.StartsWith("SetDisabledAvatar:"))
				{
					cmd = cmd.Replace("SetDisabledAvatar:", "");
					SetDisabledAvatar(cmd);
				}
				else if (cmd.StartsWith("NeedMapLoad:"))
				{
					// Same as the LevelFinished console command: music fade, then statistics.
					GameCommon.EngineConsole.Instance.ExecuteString("LevelFinished");
				}
				#endregion
				else if (cmd.StartsWith("Name:"))
				{
					// Sets the current dialog's name text, which FastHideDialog later reports to
					// OnDialogClosed.
					cmd = cmd.Replace("Name:", "");
					Control c = hudControl.Controls[currentDialogName];
					if (c != null)
					{
						c.Text = cmd;
					}
				}
				else if (cmd == "wnd:DialogSmall")
				{
					// A dialog already showing is closed at once, firing OnDialogClosed, before
					// the new fade-in starts. Both DialogSmall and DialogBig select "Dialog".
					if (avatarDialogWin != WindowStatus.WindowHidden)
					{
						FastHideDialog(currentDialogName);
					}
					CloseControlWindow();
					(GameEngineApp.Instance.ControlManager as ControlManager).PlaySound("HO/Sounds/main_dialog.ogg");
					avatarDialogWin = WindowStatus.WindowFadeOn;
					showDialogTime = GameMap.Instance.Time;

					currentDialogName = "Dialog";
				}
				else if (cmd == "wnd:DialogBig")
				{
					if (avatarDialogWin != WindowStatus.WindowHidden)
					{
						FastHideDialog(currentDialogName);
					}
					CloseControlWindow();
					(GameEngineApp.Instance.ControlManager as ControlManager).PlaySound("HO/Sounds/main_dialog.ogg");
					avatarDialogWin = WindowStatus.WindowFadeOn;
					showDialogTime = GameMap.Instance.Time;

					currentDialogName = "Dialog";
				}
				else if (cmd == "wnd:Mozg")
				{
					Controls.Add(new MozgWindow());
				}
				else if (cmd == "wnd:KranVertolet")
				{
					// Crane, cloud, catapult and cannon windows close any open avatar dialog
					// instantly before opening.
					if (avatarDialogWin != WindowStatus.WindowHidden)
					{
						FastHideDialog(currentDialogName);
					}
					Controls.Add(new KranVertoletWindow());
				}
				else if (cmd == "wnd:SawGears")
				{
					Controls.Add(new SawGearsWindow());
				}
				else if (cmd == "wnd:SapfirSunduk")
				{
					Controls.Add(new FifteenWindow("SapfirSundukPuzzle.gui"));
				}
				else if (cmd == "wnd:PicHorse")
				{
					Controls.Add(new PuzzleTemplate("DialogPicHorse.gui"));
				}
				else if (cmd == "wnd:DialogRecept")
				{
					Controls.Add(new PuzzleTemplate("DialogRecept.gui"));
				}
				else if (cmd == "wnd:BigWnd")
				{
					Controls.Add(new PuzzleTemplate("DialogLetter.gui"));
				}
				else if (cmd == "wnd:Kran")
				{
					if (avatarDialogWin != WindowStatus.WindowHidden)
					{
						FastHideDialog(currentDialogName);
					}
					Controls.Add(new KranWindow());
				}
				else if (cmd == "wnd:Kamin")
				{
					Controls.Add(new KaminWindow());
				}
				else if (cmd == "wnd:Oblako")
				{
					if (avatarDialogWin != WindowStatus.WindowHidden)
					{
						FastHideDialog(currentDialogName);
					}
					Controls.Add(new OblakoWindow());
				}
				else if (cmd == "wnd:Krem")
				{
					Controls.Add(new KremWindow());
				}
				else if (cmd == "wnd:VolkTrap")
				{
					Controls.Add(new VolkTrapWindow());
				}
				else if (cmd == "wnd:Vesi")
				{
					Controls.Add(new VesiWindow());
				}
				else if (cmd == "wnd:Zamok")
				{
					Controls.Add(new ZamokWindow());
				}
				else if (cmd == "wnd:Chemodan")
				{
					Controls.Add(new ChemodanWindow());
				}
				else if (cmd == "wnd:PicturesPuzzle")
				{
					Controls.Add(new PicturesWindow());
				}
				else if (cmd == "wnd:KartinaPuzzle")
				{
					Controls.Add(new KartinaWindow());
					// This puzzle also gets a background window, sent behind the other windows.
					Control back = new MolbertBGWindow("Gui\\MyGUI\\KartinaBG.gui");
					Controls.Add(back);
					Controls.SendToBack(back);
				}
				else if (cmd == "wnd:Parus1")
				{
					Controls.Add(new DoorWindow("Parus-1.gui"));
				}
				else if (cmd == "wnd:Parus2")
				{
					Controls.Add(new DoorWindow("Parus-2.gui"));
				}
				else if (cmd == "wnd:Parus3")
				{
					Controls.Add(new DoorWindow("Parus-3.gui"));
				}
				else if (cmd == "wnd:DvigatelPuzzle")
				{
					Controls.Add(new ShesterniWindow("DvigatelPuzzle.gui"));
				}
				else if (cmd == "wnd:PushkaPuzzle")
				{
					Controls.Add(new ShesterniWindow("PushkaPuzzle.gui"));
				}
				else if (cmd == "wnd:ShturvalPuzzle")
				{
					Controls.Add(new ShesterniWindow("ShturvalPuzzle.gui"));
				}
				else if (cmd == "wnd:NasosPuzzle")
				{
					Controls.Add(new NasosWindow());
				}
				else if (cmd == "wnd:KartinkiPuzzle")
				{
					Controls.Add(new PicturesWindow("KartinkiPuzzle.gui"));
				}
				else if (cmd == "wnd:MolbertPuzzle")
				{
					Controls.Add(new MolbertWindow());
					Control back = new MolbertBGWindow();
					Controls.Add(back);
					Controls.SendToBack(back);
				}
				else if (cmd == "wnd:FifteensPuzzle")
				{
					Controls.Add(new FifteenWindow());
				}
				else if (cmd == "wnd:FifteensUFOPuzzle")
				{
					Controls.Add(new FifteenWindow("FifteenUFOPuzzle.gui"));
				}
				else if (cmd == "wnd:SnegovikPuzzle")
				{
					Controls.Add(new SnegovikWindow("SnegovikPuzzle.gui"));
				}
				else if (cmd == "wnd:XOPuzzle")
				{
					Controls.Add(new XOWindow());
				}
				else if (cmd == "wnd:FishPuzzle")
				{
					Controls.Add(new FishWindow());
				}
				else if (cmd == "wnd:OleniPuzzle")
				{
					Controls.Add(new OleniWindow());
				}
				else if (cmd == "wnd:TelegaPuzzle")
				{
					Controls.Add(new ShesterniWindow("TelegaPuzzle.gui"));
				}
				else if (cmd == "wnd:HolodilnikPuzzle")
				{
					Controls.Add(new ShesterniWindow("HolodilnikPuzzle.gui"));
				}
				else if (cmd == "wnd:TrubaPuzzle")
				{
					Controls.Add(new NasosWindow("TrybaPuzzle.gui"));
				}
				else if (cmd == "wnd:dpRight")
				{
					// Sets the Right flag on every open DancerWindow, as an answer signal from the
					// map.
					foreach (Control c in Controls)
					{
						DancerWindow dance_win = c as DancerWindow;
						if (dance_win != null)
							dance_win.Right = true;
					}
				}
				else if (cmd == "wnd:dpWrong")
				{
					foreach (Control c in Controls)
					{
						DancerWindow dance_win = c as DancerWindow;
						if (dance_win != null)
							dance_win.Right = false;
					}
				}
				else if (cmd == "CloseCannonWindow")
				{
					// Each Close... command calls HideForm on every open window of that type.
					foreach (Control c in Controls)
					{
						CannonWindow cannon_win = c as CannonWindow;
						if (cannon_win != null)
						{
							cannon_win.HideForm();
						}
					}
				}
				else if (cmd == "CloseKatapultaWindow")
				{
					foreach (Control c in Controls)
					{
						KatapultaWindow katapulta_win = c as KatapultaWindow;
						if (katapulta_win != null)
						{
							katapulta_win.HideForm();
						}
					}
				}
				else if (cmd == "CloseKranWindow")
				{
					foreach (Control c in Controls)
					{
						KranWindow kran_win = c as KranWindow;
						if (kran_win != null)
						{
							kran_win.HideForm();
						}
					}
				}
				else if (cmd == "CloseOblakoWindow")
				{
					foreach (Control c in Controls)
					{
						OblakoWindow oblako_win = c as OblakoWindow;
						if (oblako_win != null)
						{
							oblako_win.HideForm();
						}
					}
				}
				else if (cmd == "CloseKranVertoletWindow")
				{
					foreach (Control c in Controls)
					{
						KranVertoletWindow kranVertolet_win = c as KranVertoletWindow;
						if (kranVertolet_win != null)
						{
							kranVertolet_win.HideForm();
						}
					}
				}
				else if (cmd == "wnd:Katapulta")
				{
					if (avatarDialogWin != WindowStatus.WindowHidden)
					{
						FastHideDialog(currentDialogName);
					}
					Controls.Add(new KatapultaWindow());
				}
				else if (cmd.StartsWith("CannonWindow:"))
				{
					// The text after the prefix is passed to the cannon window unchanged.
					if (avatarDialogWin != WindowStatus.WindowHidden)
					{
						FastHideDialog(currentDialogName);
					}
					cmd = cmd.Replace("CannonWindow:", "");
					Controls.Add(new CannonWindow(cmd));
				}
				else if (cmd.StartsWith("wnd:"))
				{
					cmd = cmd.Replace("wnd:", "");
					// Runs the rest as a console command; example: "wnd:GirlPuzzle" has no exact
					// match above and runs the GirlPuzzle command.
					GameCommon.EngineConsole.Instance.ExecuteString(cmd);
				}
				else
				{
					// Anything unrecognised is shown as on-screen text.
					AddScreenMessage(cmd);
				}
			}
		}

		/// <summary>
		/// True while an item is being dragged, or when the mouse is inside the inventory panel
		/// over an inventory item; it also sets the matching move cursor as a side effect.
		/// </summary>
		protected bool CursorOverInvertoryItem()
		{
			if (attachedItem != null)
			{
				SetCursor("HO\\Cursors\\Move.cur");
				return true;
			}

			Vec2 pos = EngineApp.Instance.MousePosition;

			Rect rect = hudControl.Controls["Panel\\Invertory"].GetScreenRectangle();
			if (rect.IsContainsPoint(pos))
			{
				foreach (Control c in hudControl.Controls["Panel"].Controls)
				{
					InvertoryItem item = c as InvertoryItem;
					if (item != null)
					{
						bool over = item.GetScreenRectangle().IsContainsPoint(pos);
						if (over)
						{
							SetCursor("HO\\Cursors\\Move.ani");
							return true;
						}
					}
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Draws the newest message at y 0.8 and older ones one font height higher each, starting
		/// at x 0.18. Example: timeRemaining 0.5 gives alpha 0.5.
		/// </summary>
		protected override void OnRenderUI(GuiRenderer renderer)
		{
			base.OnRenderUI(renderer);

			UpdateHUD();

			//подготавливаем строчки, для вывода сообщений на экран
			Vec2 pos = new Vec2(0.18f, 0.8f);

			for (int i = screenMessages.Count - 1; i >= 0; i--)
			{
				ScreenMessage m = screenMessages[i];

				ColorValue color = new ColorValue(1, 1, 1, m.timeRemaining);
				if (color.Alpha > 1.0f) color.Alpha = 1.0f;

				renderer.AddText(m.text, pos, HorizontalAlign.Left, VerticalAlign.Top, color);

				pos.Y -= renderer.DefaultFont.Height;
			}
		}

        /// <summary>
        /// Debug bounds for a collectable's node: red when selected, yellow otherwise, skipped
        /// during cutscenes or when the object is hidden or disabled.
        /// </summary>
        private void RenderNodeBound(SceneNode node, bool selected)
		{
			if (IsCutSceneEnabled())
				return;

			HOCollected obj = node.UserData as HOCollected;
			if ((obj.Visible == false) || (obj.Enabled == false))
				return;

			Camera camera = RendererWorld.Instance.DefaultCamera;

			if (selected == true)
				camera.DebugGeometry.Color = new ColorValue(1, 0, 0);
			else
				camera.DebugGeometry.Color = new ColorValue(1, 1, 0);

			camera.DebugGeometry.AddBounds(node.GetWorldBounds());
		}

		/// <summary>
		/// Each UI frame: HUD visibility follows the debug GUI switch and hudHidden, and the
		/// cutscene panel follows the cutscene state. The black fade overlay takes the cutscene
		/// fade, then the toggle-scene fade overrides it while that is active.
		/// </summary>
		private void UpdateHUD()
		{
			hudControl.Visible = EngineDebugSettings.DrawGui && !hudHidden;
			hudControl.Controls["CutScene"].Visible = IsCutSceneEnabled();
			if (CutSceneManager.Instance != null)
			{
				float fade = 0;
				if (CutSceneManager.Instance != null)
					fade = CutSceneManager.Instance.GetFadeCoefficient();

				hudControl.Controls["CutSceneFade"].BackColor = new ColorValue(0, 0, 0, fade);

				string message;
				ColorValue color;
				CutSceneManager.Instance.GetMessage(out message, out color);
				if (message == null)
					message = "";
				TextBox textBox = (TextBox)hudControl.Controls["CutScene/Message"];
				textBox.Text = message;
				textBox.TextColor = color;
			}

			if (ToggleSceneManager.IsFadeActivated)
			{
				hudControl.Controls["CutSceneFade"].BackColor = new ColorValue(0, 0, 0, ToggleSceneManager.GetFadeCoefficient());
			}
		}

		/// <summary>
		/// Casts a ray from the mouse and returns the first visible, enabled collectable that
		/// GetSceneNodes reports whose own ray test also hits, with its node in a_node. It also
		/// sets the cursor to the object's cursor type, or to the default when nothing is hit and
		/// no item is being dragged.
		/// </summary>
		public HOCollected GetObjectByCursor(ref SceneNode a_node)
		{
			// Relative mode is camera dragging, so no object is picked.
			if (EngineApp.Instance.MouseRelativeMode == true)
				return null;

			Ray ray = RendererWorld.Instance.DefaultCamera.GetCameraToViewportRay(EngineApp.Instance.MousePosition);
			if (float.IsNaN(ray.Direction.X))
				return null;

			HOCollected obj = null;
			SceneNode foundNode = null;
			bool rez = false;
			// Returning true continues the search and false stops it, so the first matching node
			// wins.
			SceneManager.Instance.GetSceneNodes(ray, delegate(SceneNode node, float scale)
			{
				obj = node.UserData as HOCollected;
				if ((obj != null) && (obj.Visible) && (obj.Enabled))
				{
					float distance = 0;
					Vec3 position;
					if (!obj.OnGetEditorSelectionByRay1(ray, out position, out distance))
					{
						obj = null;
						return true;
					}

					foundNode = node;
					rez = true;
					return false;
				}
				obj = null;
				return true;
			}
			);
			if (rez == true)
			{
				SetCursor("HO\\Cursors\\" + obj.GetCursorType() + ".cur");
			}
			else
			{
				if (attachedItem == null)
					SetCursor(currentDefaultCursor);
			}

			a_node = foundNode;
			return obj;
		}

		/// <summary>
		/// Messages live 30 seconds; beyond 20 entries the oldest are dropped first.
		/// </summary>
		public void AddScreenMessage(string text)
		{
			ScreenMessage m = new ScreenMessage();
			m.text = text;
			m.timeRemaining = 30;

			screenMessages.Add(m);

			while (screenMessages.Count > 20)
				screenMessages.RemoveAt(0);
		}



		//glow(begin)

		public void RemoveGlow(SceneNode node)
		{
			GlowTextureManager.Instance.RemoveGlow(node);
		}

		public void AddGlow(SceneNode node)
		{
			// A null node clears every glow rather than adding one.
			if (node != null)
				GlowTextureManager.Instance.AddGlow(node);
			else
				GlowTextureManager.Instance.RemoveGlow();
		}

		void ProcessGlow()
		{
			// Called every tick before game time advances.
			GlowTextureManager.Instance.DeactivateGlowRender();
		}

		//glow(end)


		void ProcessFunctions()
		{
			// Serves function requests queued in GameMap by name, compared case-insensitively.
			// Setters return null, getters return the value, and ProcessResult receives the result
			// for every request, including unknown names.
			int handle = GameMap.Instance.StartProcessFunctions();
			GameMap.FunctionData func;
			while (GameMap.Instance.GetFunction(handle, out func))
			{
				object retVal = null;

				if (String.Compare(func.Name, "SetCameraPosOffset", true) == 0)
				{
                    if (func.Parameters.Count >= 1)
					{
						Vec3 tmp = new Vec3(0, 0, 0);
						// A single Vec3 argument is used as is; exactly three arguments starting
						// with a float are read as x, y, z. Anything else adds or sets nothing.
						if (func.Parameters[0].GetType() == typeof(Vec3))
							tmp = ((Vec3)func.Parameters[0]);

                        if (func.Parameters.Count == 3)
							if (func.Parameters[0].GetType() == typeof(float))
								tmp = new Vec3((float)func.Parameters[0], (float)func.Parameters[1], (float)func.Parameters[2]);

						RendererWorld.Instance.DefaultCamera.Position += tmp;
					}
				}
				else if (String.Compare(func.Name, "SetCameraPos", true) == 0)
				{
                    if (func.Parameters.Count >= 1)
					{
						if (func.Parameters[0].GetType() == typeof(Vec3))
							RendererWorld.Instance.DefaultCamera.Position = ((Vec3)func.Parameters[0]);

                        if (func.Parameters.Count == 3)
							if (func.Parameters[0].GetType() == typeof(float))
								RendererWorld.Instance.DefaultCamera.Position = new Vec3((float)func.Parameters[0], (float)func.Parameters[1], (float)func.Parameters[2]);
					}
				}
				else if (String.Compare(func.Name, "ControlCameraEnabled", true) == 0)
				{
					bool en = false;
                    // The argument is parsed from its ToString, so a bool or the text "true" or
                    // "false" both work; anything else leaves the setting unchanged.
                    if (func.Parameters.Count >= 1 && bool.TryParse(func.Parameters[0].ToString(), out en))
						GameWindow.Instance.ControlCameraEnabled = en;
				}
				else if (String.Compare(func.Name, "GetControlCameraEnabled", true) == 0)
				{
					retVal = GameWindow.Instance.ControlCameraEnabled;
				}
				else if (String.Compare(func.Name, "GetCameraPos", true) == 0)
				{
					retVal = RendererWorld.Instance.DefaultCamera.Position;
				}
				else if (String.Compare(func.Name, "IsCameraUnderControl", true) == 0)
				{
					// True while the camera moves by buttons, flies home, is dragged in relative
					// mode, or while a KranVertoletWindow is a child window.
					retVal = cameraControlByButtons
						|| cameraFlyToHome
						|| EngineApp.Instance.MouseRelativeMode
						|| IsWindowVisible<KranVertoletWindow>();
				}
				else if (String.Compare(func.Name, "GetCameraDirection", true) == 0)
				{
					retVal = RendererWorld.Instance.DefaultCamera.Direction;
				}

				//retVal = processed result | exception
				func.ProcessResult(retVal);
			}
		}

		//fix resolution handling
		public void DoResize()
		{
			// Notifies puzzle windows of a resize without rebuilding GameMap's notes, unlike
			// OnResize.
			PuzzleTemplate.NotifyAll(NotifyEvent.OnResize);
		}

		/// <summary>
		/// Starts zoom-in only when enabled and fully off. It cancels any zoom functor, then every
		/// 0.01 s adds TickDelta * zoomSpeed until maxZoomFactor, then sets ZoomOn, swaps the In
		/// and Out buttons and re-runs Glow.
		/// </summary>
		void ZoomInc()
		{
			if (zoomEnabled == false)
				return;

			if (zoom != ZoomState.ZoomOff)
				return;

			Button zoomIn = hudControl.Controls["Zoom\\ZoomIn"] as Button;
			Button zoomOut = hudControl.Controls["Zoom\\ZoomOut"] as Button;

			if (zoomIn != null)
				zoomIn.Enable = false;

			zoom = ZoomState.ZoomIncrease;
			// stop (de)creasing the zoom and start
			HOFunctorMgr.Instance.RemoveFunctor(ZoomState.ZoomID);
			float delay = 0.01f;

			HOFunctorMgr.Instance.AddFunctor(delay, delegate(object arg)
			{
				zoomFactor += Entity.TickDelta * zoomSpeed;

				//for performance issues
				HighlightedNode = null;

				if (zoomFactor >= maxZoomFactor)
				{
					zoomFactor = maxZoomFactor;
					zoom = ZoomState.ZoomOn;
					if (zoomIn != null)
						zoomIn.Visible = false;
					if (zoomOut != null)
					{
						zoomOut.Visible = true;
						zoomOut.Enable = true;
					}
					// glow again
					Glow();
					return 0;
				}

				return delay;
			}, ZoomState.ZoomID);
		}

		/// <summary>
		/// Mirror of ZoomInc: only from ZoomOn, stepping zoomFactor down to 0, then ZoomOff with
		/// the In button restored.
		/// </summary>
		void ZoomDec()
		{
			if (zoomEnabled == false)
				return;

			if (zoom != ZoomState.ZoomOn)
				return;

			Button zoomIn = hudControl.Controls["Zoom\\ZoomIn"] as Button;
			Button zoomOut = hudControl.Controls["Zoom\\ZoomOut"] as Button;

			if (zoomOut != null)
				zoomOut.Enable = false;

			zoom = ZoomState.ZoomDecrease;
			// stop (de)creasing the zoom and start
			HOFunctorMgr.Instance.RemoveFunctor(ZoomState.ZoomID);
			float delay = 0.01f;

			HOFunctorMgr.Instance.AddFunctor(delay, delegate(object arg)
			{
				zoomFactor -= Entity.TickDelta * zoomSpeed;

				//for performance issues
				HighlightedNode = null;

				if (zoomFactor <= 0)
				{
					zoomFactor = 0;
					zoom = ZoomState.ZoomOff;
					if (zoomOut != null)
						zoomOut.Visible = false;
					if (zoomIn != null)
					{
						zoomIn.Visible = true;
						zoomIn.Enable = true;
					}
					// glow again
					Glow();
					return 0;
				}

				return delay;
			}, ZoomState.ZoomID);
		}

		/// <summary>
		/// Cancels any zoom animation and snaps to unzoomed, showing ZoomIn disabled; ZoomInc and
		/// ZoomDec refuse to run until ZoomEnable.
		/// </summary>
		void ZoomDisable()
		{
			zoomEnabled = false;

			HOFunctorMgr.Instance.RemoveFunctor(ZoomState.ZoomID);
			zoom = ZoomState.ZoomOff;
			zoomFactor = 0;
			Button zoomIn = hudControl.Controls["Zoom\\ZoomIn"] as Button;
			Button zoomOut = hudControl.Controls["Zoom\\ZoomOut"] as Button;

			if (zoomIn != null)
			{
				zoomIn.Visible = true;
				zoomIn.Enable = false;
			}
			if (zoomOut != null)
			{
				zoomOut.Visible = false;
				zoomOut.Enable = false;
			}
		}

		/// <summary>
		/// Same reset as ZoomDisable but leaves ZoomIn usable.
		/// </summary>
		void ZoomEnable()
		{
			zoomEnabled = true;

			HOFunctorMgr.Instance.RemoveFunctor(ZoomState.ZoomID);
			zoom = ZoomState.ZoomOff;
			zoomFactor = 0;
			Button zoomIn = hudControl.Controls["Zoom\\ZoomIn"] as Button;
			Button zoomOut = hudControl.Controls["Zoom\\ZoomOut"] as Button;

			if (zoomIn != null)
			{
				zoomIn.Visible = true;
				zoomIn.Enable = true;
			}
			if (zoomOut != null)
			{
				zoomOut.Visible = false;
				zoomOut.Enable = false;
			}
		}

		/// <summary>
		/// Blocks ShowMainMenu and greys the Menu button; MenuEnable undoes both.
		/// </summary>
		void MenuDisable()
		{
			menuEnabled = false;

			Button menu = hudControl.Controls["Panel\\Menu"] as Button;
			if (menu != null)
				menu.Enable = false;
		}

		void MenuEnable()
		{
			menuEnabled = true;

			Button menu = hudControl.Controls["Panel\\Menu"] as Button;
			if (menu != null)
				menu.Enable = true;
		}

		/// <summary>
		/// Opening a puzzle disables the menu; OnControlDetach re-enables it when the puzzle closes
		/// and the skip button is hidden.
		/// </summary>
		protected override void OnControlAttach(Control control)
		{
			base.OnControlAttach(control);

			if (control is PuzzleTemplate)
			{
				MenuDisable();
			}
		}

		/// <summary>
		/// Hides cannon, catapult, crane, cloud and crane-helicopter windows so they do not stay
		/// open under a dialog.
		/// </summary>
		void CloseControlWindow()
		{
			foreach (Control control in Controls)
			{
				CannonWindow cannon_win = control as CannonWindow;
				if (cannon_win != null)
				{
					cannon_win.HideForm();
				}
				KatapultaWindow katapulta_win = control as KatapultaWindow;
				if (katapulta_win != null)
				{
					katapulta_win.HideForm();
				}
				KranWindow kran_win = control as KranWindow;
				if (kran_win != null)
				{
					kran_win.HideForm();
				}
				OblakoWindow oblako_win = control as OblakoWindow;
				if (oblako_win != null)
				{
					oblako_win.HideForm();
				}
				KranVertoletWindow kranVertolet_win = control as KranVertoletWindow;
				if (kranVertolet_win != null)
				{
					kranVertolet_win.HideForm();
				}
			}
		}

		/// <summary>
		/// Checks only that a direct child control of type T exists, not its Visible flag.
		/// </summary>
		bool IsWindowVisible<T>()
		{
			foreach (Control c in Controls)
			{
				if (c is T)
					return true;
			}

			return false;
		}
	}
}
