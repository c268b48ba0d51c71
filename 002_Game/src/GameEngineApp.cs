using System;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.Renderer;
using Engine.UISystem;
using GameEntities;

namespace Game
{
	/// <summary>
	/// The game application: starts the physics and entity worlds, shows the splash logos, loads
	/// maps and saved worlds for the level window, and ends with a fade to black.
	/// </summary>
	public class GameEngineApp : EngineApp
	{
		static GameEngineApp instance;

		const float fadeOutTime = 1;

		string needMapLoadName;
		string needWorldLoadName;
		float fadeOutRemaining = -1;
		[Config( "Game", "easyMode" )]
		static bool easyMode;
		[Config( "Game", "usePostEffects" )]
		static bool usePostEffects = true;
		[Config( "Game", "cheats" )]
		static bool cheats;

		[Config( "Game", "musicVolume" )]
		public static float MusicVolume = .8f;
		[Config( "Game", "soundVolume" )]
		public static float SoundVolume = .8f;
		[Config( "Game", "gamma" )]
		public static float _Gamma = 1;
		[Config( "Game", "showRealSystemCursor" )]
		public static bool ShowRealSystemCursor;

		/// <summary>The name of the current player profile (the profile manager keeps which one it is).</summary>
		public static string CurrentProfileName
		{
			get { return HOUserProfileManager.CurrentUserName; }
			set { HOUserProfileManager.CurrentUserName = value; }
		}

		public GameEngineApp()
			: base( ApplicationTypes.Simulation )
		{
			instance = this;
		}

		public static new GameEngineApp Instance
		{
			get { return instance; }
		}

		public ControlManager ControlManager
		{
			get { return ScreenControlManager; }
		}

		/// <summary>The mode chosen for new levels; while a level is loaded, that level's own (kept in its saves).</summary>
		public bool EasyMode
		{
			get { return GameMap.Instance != null ? GameMap.Instance.EasyMode : easyMode; }
			set
			{
				easyMode = value;
				if( GameMap.Instance != null )
					GameMap.Instance.EasyMode = value;
			}
		}

		/// <summary>The debug keys of the level and puzzle windows; off unless the user's configuration turns them on.</summary>
		public bool Cheats
		{
			get { return cheats; }
		}

		public bool UsePostEffects
		{
			get { return usePostEffects; }
			set { usePostEffects = value; }
		}

		/// <summary>The cursor image the level window asks for; the host window keeps its own cursor.</summary>
		public string SystemCursorFileName { get; set; }

		protected override bool OnCreate()
		{
			if( !base.OnCreate() )
				return false;

			if( !PhysicsWorld.Init( "PhysicsSystem.Driver.dll", false, false ) )
				return false;
			if( !EntitySystemWorld.Init() )
				return false;

			ControlManager.Controls.Add( new SplashWindow() );
			return true;
		}

		protected override void OnDestroy()
		{
			EntitySystemWorld.Shutdown();
			PhysicsWorld.Shutdown();
			base.OnDestroy();
		}

		public void SetNeedMapLoad( string virtualFileName )
		{
			needMapLoadName = virtualFileName;
		}

		public void SetNeedWorldLoad( string realFileName )
		{
			needWorldLoadName = realFileName;
		}

		/// <summary>Saves the world of the loaded level, with what the level window keeps in it.</summary>
		public bool WorldSave( string realFileName )
		{
			GameWindow window = GetGameWindow<GameWindow>();
			if( window != null )
				window.OnBeforeWorldSave();
			return EntitySystemWorld.Instance.WorldSave( realFileName );
		}

		public void SetFadeOutScreenAndExit()
		{
			if( fadeOutRemaining < 0 )
				fadeOutRemaining = fadeOutTime;
		}

		public T GetGameWindow<T>() where T : Control
		{
			foreach( Control control in ControlManager.Controls )
			{
				T window = control as T;
				if( window != null )
					return window;
			}
			return null;
		}

		public Vec2i GetWindowSize()
		{
			return VideoMode;
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );

			if( needMapLoadName != null )
			{
				string name = needMapLoadName;
				needMapLoadName = null;
				CloseGameWindow();
				if( EntitySystemWorld.Instance.MapLoad( name ) )
				{
					GameMap.Instance.EasyMode = easyMode;
					ControlManager.Controls.Add( new HiddenObjectGameWindow() );
				}
			}

			if( needWorldLoadName != null )
			{
				string name = needWorldLoadName;
				needWorldLoadName = null;
				CloseGameWindow();
				if( EntitySystemWorld.Instance.WorldLoad( name ) )
					ControlManager.Controls.Add( new HiddenObjectGameWindow() );
			}

			if( fadeOutRemaining >= 0 )
			{
				fadeOutRemaining -= delta;
				if( fadeOutRemaining < 0 )
					SetNeedExit();
			}
		}

		/// <summary>Closes the level window and the windows above it before another level opens.</summary>
		void CloseGameWindow()
		{
			foreach( Control control in new List<Control>( ControlManager.Controls ) )
				ControlManager.Controls.Remove( control );
		}

		protected override void OnRenderScreenUI( GuiRenderer renderer )
		{
			base.OnRenderScreenUI( renderer );

			if( fadeOutRemaining >= 0 )
			{
				float alpha = 1 - fadeOutRemaining / fadeOutTime;
				renderer.AddQuad( new Rect( 0, 0, 1, 1 ), new ColorValue( 0, 0, 0, alpha ) );
			}
		}
	}
}
