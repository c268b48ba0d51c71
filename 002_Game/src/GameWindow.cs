using System;
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// Base of the window that shows a loaded level: it runs the entity world, places the camera
	/// where the level window says, and tells the level window when the screen is resized.
	/// </summary>
	public abstract class GameWindow : Control
	{
		static GameWindow instance;

		/// <summary>The field of view the camera curve last gave.</summary>
		public static Degree fov = new Degree( 90 );

		bool controlCameraEnabled;
		bool freeCameraEnabled;
		Vec2 screenSize;

		public static GameWindow Instance
		{
			get { return instance; }
		}

		public bool ControlCameraEnabled
		{
			get { return controlCameraEnabled; }
			set { controlCameraEnabled = value; }
		}

		public bool FreeCameraEnabled
		{
			get { return freeCameraEnabled; }
			set { freeCameraEnabled = value; }
		}

		protected override void OnAttach()
		{
			instance = this;
			base.OnAttach();
			screenSize = GameEngineApp.Instance.ControlManager.GetScreenSize();
		}

		protected override void OnDetach()
		{
			base.OnDetach();
			if( instance == this )
				instance = null;
		}

		/// <summary>Called before the world is saved, so the window can keep its state in it.</summary>
		public virtual void OnBeforeWorldSave()
		{
		}

		protected abstract void OnGetCameraTransform( out Vec3 position, out Vec3 forward, out Vec3 up, ref Degree cameraFov );

		protected virtual void OnResize()
		{
		}

		/// <summary>Called each frame before the controls are drawn.</summary>
		protected virtual void OnRender()
		{
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );

			Vec2 size = GameEngineApp.Instance.ControlManager.GetScreenSize();
			if( size != screenSize )
			{
				screenSize = size;
				OnResize();
			}

			if( EntitySystemWorld.Instance != null )
				EntitySystemWorld.Instance.Tick();
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			Vec3 position, forward, up;
			Degree cameraFov = fov;
			OnGetCameraTransform( out position, out forward, out up, ref cameraFov );
			Camera camera = RendererWorld.Instance.DefaultCamera;
			camera.Position = position;
			camera.Direction = forward;
			camera.FixedUp = up;
			camera.Fov = cameraFov;

			OnRender();
			base.OnRenderUI( renderer );
		}
	}
}
