using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// Switches the level to another scene of the same map (a mine, a cellar) and back, behind a
	/// fade to black: the screen fades out, the listeners of OnToggle move the camera while it is
	/// black (FadingTo: to this scene's camera, FadingFrom: back to the old one), then it fades in
	/// and they are told the scene is Switched or Unswitched.
	/// </summary>
	public class ToggleSceneManager : Entity
	{
		[Flags]
		public enum TogglePhase
		{
			/// <summary>The screen is black: FadingTo and FadingFrom carry this flag.</summary>
			Faded = 1,
			FadingTo = Faded | 2,
			FadingFrom = Faded | 4,
			/// <summary>The fade ended with this scene on.</summary>
			Switched = 8,
			/// <summary>The fade ended with this scene off.</summary>
			Unswitched = 16,
		}

		public delegate void ToggleDelegate( ToggleSceneManager manager, TogglePhase phase );

		/// <summary>Raised by each manager at each step of its toggling.</summary>
		public static event ToggleDelegate OnToggle;

		//the manager fading now
		static ToggleSceneManager fadingManager;

		[FieldSerialize]
		Vec3 cameraPosition;

		[FieldSerialize]
		Vec3 cameraDirection = Vec3.XAxis;

		[FieldSerialize]
		Vec3 cameraUp = Vec3.ZAxis;

		[FieldSerialize]
		Vec3 oldCameraPosition;

		[FieldSerialize]
		Vec3 oldCameraDirection = Vec3.XAxis;

		[FieldSerialize]
		Vec3 oldCameraUp = Vec3.ZAxis;

		/// <summary>Whether this scene is on (or being switched on).</summary>
		[FieldSerialize]
		bool toggled;

		bool fading;
		bool faded;
		float fadeTime;
		float fadeProgress;

		public ToggleSceneManager()
		{
		}

		/// <summary>The camera of this scene.</summary>
		public Vec3 CameraPosition
		{
			get { return cameraPosition; }
		}

		public Vec3 CameraDirection
		{
			get { return cameraDirection; }
		}

		public Vec3 CameraUp
		{
			get { return cameraUp; }
		}

		/// <summary>The camera before the switch, kept by the level window to go back to.</summary>
		public Vec3 OldCameraPosition
		{
			get { return oldCameraPosition; }
			set { oldCameraPosition = value; }
		}

		public Vec3 OldCameraDirection
		{
			get { return oldCameraDirection; }
			set { oldCameraDirection = value; }
		}

		public Vec3 OldCameraUp
		{
			get { return oldCameraUp; }
			set { oldCameraUp = value; }
		}

		/// <summary>Whether a manager is fading the screen now.</summary>
		public static bool IsFadeActivated
		{
			get { return fadingManager != null; }
		}

		/// <summary>How black the screen is, 0 (clear) to 1 (black).</summary>
		public static float GetFadeCoefficient()
		{
			if( fadingManager == null )
				return 0;
			return fadingManager.GetFade();
		}

		/// <summary>Switches this scene on or off with a fade of one second each way.</summary>
		public void Toggle( bool on )
		{
			Toggle( 1, on );
		}

		/// <summary>
		/// Switches this scene on or off, fading out and in for fadeTime seconds each. Nothing is
		/// done when the scene is already so or another switch is fading.
		/// </summary>
		public void Toggle( float fadeTime, bool on )
		{
			if( toggled == on || fading || fadingManager != null )
				return;

			toggled = on;
			fading = true;
			faded = false;
			this.fadeTime = Math.Max( fadeTime, 0 );
			fadeProgress = 0;
			fadingManager = this;
			AddTimer();
			if( this.fadeTime == 0 )
				Fade( 0 );
		}

		/// <summary>
		/// Shows the object of the name whatever the scene switched on: the level logic calls it for
		/// an object it has sent into this scene.
		/// </summary>
		public void ForceSetToggledObjectVisible( string name )
		{
			MapObject obj = Entities.Instance.GetByName( name ) as MapObject;
			if( obj != null )
				obj.Visible = true;
		}

		protected override void OnTick()
		{
			base.OnTick();
			if( fading )
				Fade( TickDelta );
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if( fadingManager == this )
				fadingManager = null;
		}

		float GetFade()
		{
			if( fadeTime <= 0 )
				return faded ? 0 : 1;
			if( fadeProgress <= fadeTime )
				return fadeProgress / fadeTime;
			return Math.Max( 0, 2 - fadeProgress / fadeTime );
		}

		void Fade( float delta )
		{
			fadeProgress += delta;

			if( !faded && fadeProgress >= fadeTime )
			{
				faded = true;
				Raise( toggled ? TogglePhase.FadingTo : TogglePhase.FadingFrom );
			}

			if( faded && fadeProgress >= fadeTime * 2 )
			{
				fading = false;
				if( fadingManager == this )
					fadingManager = null;
				RemoveTimer();
				Raise( toggled ? TogglePhase.Switched : TogglePhase.Unswitched );
			}
		}

		void Raise( TogglePhase phase )
		{
			if( OnToggle != null )
				OnToggle( this, phase );
		}
	}
}
