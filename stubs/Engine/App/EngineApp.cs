// Stand-in for the engine's application: one host window (WinForms, drawn with GDI+) holding the
// screen's control tree. A timer ticks the application about 60 times a second; each tick runs
// OnTick, the controls' ticks and a frame drawn into the window. The window's mouse and keys go
// through the Do* entry points, which tests may also call directly (Create and DoTick work
// without Run). The configuration (EngineConfig) is read when the application is created and
// written when it ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace Engine
{
	public abstract class EngineApp
	{
		public enum ApplicationTypes
		{
			Simulation,
			Editor,
			ResourceEditor,
		}

		static EngineApp instance;
		static bool allowChangeVideoMode = true;

		ApplicationTypes applicationType;
		ControlManager screenControlManager;
		GuiRenderer screenGuiRenderer;
		HostWindow window;
		bool created;
		bool needExit;
		bool destroyed;

		Vec2 mousePosition = new Vec2( 0.5f, 0.5f );
		Vec2 lastAbsoluteMouse = new Vec2( 0.5f, 0.5f );
		bool mouseRelativeMode;
		HashSet<EKeys> pressedKeys = new HashSet<EKeys>();
		HashSet<EMouseButtons> pressedButtons = new HashSet<EMouseButtons>();

		[Config( "Video", "videoMode" )]
		static Vec2i videoMode = new Vec2i( 1024, 768 );
		[Config( "Video", "fullScreen" )]
		static bool fullScreen;
		bool showSystemCursor = true;
		float timeScale = 1;
		float time;

		protected EngineApp( ApplicationTypes type )
		{
			instance = this;
			applicationType = type;
		}

		public static EngineApp Instance
		{
			get { return instance; }
		}

		public ApplicationTypes ApplicationType
		{
			get { return applicationType; }
		}

		public ControlManager ScreenControlManager
		{
			get { return screenControlManager; }
		}

		public GuiRenderer ScreenGuiRenderer
		{
			get { return screenGuiRenderer; }
		}

		/// <summary>Opens the host window, creates the screen's control manager and calls OnCreate.</summary>
		public bool Create()
		{
			if( created )
				return true;
			created = true;
			EngineConfig.Load();
			screenGuiRenderer = new GuiRenderer();
			screenControlManager = new ControlManager();
			try
			{
				window = new HostWindow( this );
			}
			catch( Exception e )
			{
				// No display: the application runs without a window.
				Log.Warning( "EngineApp: No window ({0}).", e.Message );
				window = null;
			}
			UpdateScreenSize();
			return OnCreate();
		}

		/// <summary>Runs the window's message loop until SetNeedExit; then OnDestroy runs and the window closes.</summary>
		public void Run()
		{
			if( !created && !Create() )
				return;
			// Exit was asked for before the loop started: the window is never shown.
			if( window == null || needExit )
			{
				// Without a window the ticks run on a plain loop.
				Stopwatch watch = Stopwatch.StartNew();
				double last = 0;
				while( !needExit )
				{
					System.Threading.Thread.Sleep( 16 );
					double now = watch.Elapsed.TotalSeconds;
					DoTick( (float)( now - last ) );
					last = now;
				}
				Destroy();
				return;
			}

			Stopwatch stopwatch = Stopwatch.StartNew();
			double lastTime = 0;
			Timer timer = new Timer();
			timer.Interval = 16;
			timer.Tick += delegate( object sender, EventArgs e )
			{
				double now = stopwatch.Elapsed.TotalSeconds;
				float delta = (float)( now - lastTime );
				lastTime = now;
				if( !needExit )
					DoTick( delta );
				if( needExit )
				{
					timer.Stop();
					window.Close();
				}
			};
			timer.Start();
			window.Show();
			Application.Run( window );
			timer.Dispose();
			Destroy();
		}

		void Destroy()
		{
			if( destroyed )
				return;
			destroyed = true;
			// The screen's windows go with the application, each detached as on a level change.
			if( screenControlManager != null )
				foreach( Engine.UISystem.Control control in screenControlManager.Controls.ToArray() )
					screenControlManager.Controls.Remove( control );
			OnDestroy();
			EngineConfig.Save();
			if( window != null && !window.IsDisposed )
				window.Dispose();
		}

		public void SetNeedExit()
		{
			needExit = true;
		}

		public bool IsNeedExit
		{
			get { return needExit; }
		}

		/// <summary>One frame: OnTick, the screen controls' ticks (times scaled by TimeScale) and a frame drawn into the window.</summary>
		public void DoTick( float delta )
		{
			float scaled = delta * timeScale;
			time += scaled;
			OnTick( scaled );
			if( screenControlManager != null )
				screenControlManager.DoTick( scaled );
			Render();
		}

		void Render()
		{
			if( screenGuiRenderer == null )
				return;
			UpdateScreenSize();
			screenGuiRenderer.Clear();
			OnRenderScreenUI( screenGuiRenderer );
			if( window != null && !window.IsDisposed )
				window.Present( screenGuiRenderer );
		}

		void UpdateScreenSize()
		{
			Vec2i size = videoMode;
			if( window != null && !window.IsDisposed && window.ClientSize.Width > 0 && window.ClientSize.Height > 0 )
				size = new Vec2i( window.ClientSize.Width, window.ClientSize.Height );
			if( screenGuiRenderer != null )
				screenGuiRenderer.ViewportSize = size;
			RendererWorld.Instance.DefaultCamera.AspectRatio = size.Y != 0 ? (float)size.X / size.Y : 1;
			RendererWorld.Instance.DefaultViewport.sizeInPixels = size;
		}

		// Hooks of the game's application

		protected virtual bool OnCreate()
		{
			return true;
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnTick( float delta )
		{
		}

		protected virtual void OnRenderScreenUI( GuiRenderer renderer )
		{
			if( screenControlManager != null )
				screenControlManager.DoRender( renderer );
		}

		protected virtual bool OnKeyDown( KeyEvent e )
		{
			return screenControlManager != null && screenControlManager.DoKeyDown( e );
		}

		protected virtual bool OnKeyUp( KeyEvent e )
		{
			return screenControlManager != null && screenControlManager.DoKeyUp( e );
		}

		protected virtual bool OnKeyPress( KeyPressEvent e )
		{
			return screenControlManager != null && screenControlManager.DoKeyPress( e );
		}

		protected virtual bool OnMouseDown( EMouseButtons button )
		{
			return screenControlManager != null && screenControlManager.DoMouseDown( button );
		}

		protected virtual bool OnMouseUp( EMouseButtons button )
		{
			return screenControlManager != null && screenControlManager.DoMouseUp( button );
		}

		protected virtual bool OnMouseWheel( int delta )
		{
			return screenControlManager != null && screenControlManager.DoMouseWheel( delta );
		}

		protected virtual void OnMouseMove()
		{
			if( screenControlManager != null )
				screenControlManager.DoMouseMove();
		}

		// Input entry points (the window's events call them; so may tests)

		public bool DoKeyDown( KeyEvent e )
		{
			pressedKeys.Add( e.Key );
			return OnKeyDown( e );
		}

		public bool DoKeyUp( KeyEvent e )
		{
			pressedKeys.Remove( e.Key );
			return OnKeyUp( e );
		}

		public bool DoKeyPress( KeyPressEvent e )
		{
			return OnKeyPress( e );
		}

		public bool DoMouseDown( EMouseButtons button )
		{
			pressedButtons.Add( button );
			return OnMouseDown( button );
		}

		public bool DoMouseUp( EMouseButtons button )
		{
			pressedButtons.Remove( button );
			return OnMouseUp( button );
		}

		public bool DoMouseWheel( int delta )
		{
			return OnMouseWheel( delta );
		}

		/// <summary>The mouse moved to a screen point (0..1 on both axes). In relative mode MousePosition becomes the move since the last point.</summary>
		public void DoMouseMove( Vec2 mouse )
		{
			if( mouseRelativeMode )
				mousePosition = mouse - lastAbsoluteMouse;
			else
				mousePosition = mouse;
			lastAbsoluteMouse = mouse;
			OnMouseMove();
		}

		/// <summary>Releases every key and mouse button held down.</summary>
		public void KeysAndMouseButtonUpAll()
		{
			foreach( EKeys key in new List<EKeys>( pressedKeys ) )
				DoKeyUp( new KeyEvent( key ) );
			foreach( EMouseButtons button in new List<EMouseButtons>( pressedButtons ) )
				DoMouseUp( button );
		}

		public bool IsKeyPressed( EKeys key )
		{
			return pressedKeys.Contains( key );
		}

		// State

		/// <summary>The mouse on the screen (0..1 on both axes); in relative mode its last move.</summary>
		public Vec2 MousePosition
		{
			get { return mousePosition; }
			set
			{
				mousePosition = value;
				lastAbsoluteMouse = value;
			}
		}

		public bool MouseRelativeMode
		{
			get { return mouseRelativeMode; }
			set
			{
				if( mouseRelativeMode == value )
					return;
				mouseRelativeMode = value;
				if( value )
					mousePosition = new Vec2( 0, 0 );
				else
					mousePosition = lastAbsoluteMouse;
			}
		}

		public bool ShowSystemCursor
		{
			get { return showSystemCursor; }
			set { showSystemCursor = value; }
		}

		/// <summary>The screen size in pixels (the window's client size).</summary>
		public Vec2i VideoMode
		{
			get { return videoMode; }
			set
			{
				videoMode = value;
				if( allowChangeVideoMode )
					ProcessChangingVideoMode();
			}
		}

		public bool FullScreen
		{
			get { return fullScreen; }
			set
			{
				fullScreen = value;
				if( allowChangeVideoMode )
					ProcessChangingVideoMode();
			}
		}

		/// <summary>While false, VideoMode and FullScreen changes wait for ProcessChangingVideoMode.</summary>
		public static bool AllowChangeVideoMode
		{
			get { return allowChangeVideoMode; }
			set { allowChangeVideoMode = value; }
		}

		/// <summary>Applies VideoMode and FullScreen to the window.</summary>
		public void ProcessChangingVideoMode()
		{
			if( window != null && !window.IsDisposed )
				window.ApplyVideoMode( videoMode, fullScreen );
			UpdateScreenSize();
			if( screenControlManager != null )
				screenControlManager.DoMouseMove();
		}

		public bool MultiMonitorMode
		{
			get { return false; }
		}

		public bool WebPlayerMode
		{
			get { return false; }
		}

		/// <summary>Multiplies the time of every tick (1 is normal speed).</summary>
		public float TimeScale
		{
			get { return timeScale; }
			set { timeScale = value; }
		}

		/// <summary>Seconds the application has run (scaled by TimeScale).</summary>
		public float Time
		{
			get { return time; }
		}
	}
}
