using System;
using Engine.EntitySystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// The cut scenes of a level: while a cut scene runs the level window hides its panels, takes
	/// no clicks and shows the cut scene's fade and caption. The map has at most one; its level
	/// logic starts and ends the cut scenes.
	/// </summary>
	public class CutSceneManager : Entity
	{
		public delegate void CutSceneEnableChangeDelegate( CutSceneManager manager );

		static CutSceneManager instance;

		/// <summary>Raised when a cut scene starts or ends.</summary>
		public event CutSceneEnableChangeDelegate CutSceneEnableChange;

		[FieldSerialize]
		bool cutSceneEnable;

		/// <summary>How dark the screen is faded, 0 (clear) to 1 (black).</summary>
		[FieldSerialize]
		float fadeCoefficient;

		/// <summary>The caption of the cut scene; "" for none.</summary>
		[FieldSerialize]
		string message = "";

		[FieldSerialize]
		ColorValue messageColor = new ColorValue( 1, 1, 1 );

		public CutSceneManager()
		{
		}

		public static CutSceneManager Instance
		{
			get { return instance; }
		}

		protected override void OnPostCreate( bool loaded )
		{
			base.OnPostCreate( loaded );
			instance = this;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if( instance == this )
				instance = null;
		}

		/// <summary>Whether a cut scene runs.</summary>
		public bool CutSceneEnable
		{
			get { return cutSceneEnable; }
			set
			{
				if( cutSceneEnable == value )
					return;
				cutSceneEnable = value;
				if( CutSceneEnableChange != null )
					CutSceneEnableChange( this );
			}
		}

		/// <summary>
		/// The cut scene's own camera, if it has one. The cut scenes here have none: the level
		/// window keeps its camera (false).
		/// </summary>
		public bool GetCamera( out Vec3 position, out Vec3 forward, out Vec3 up, out Degree fov )
		{
			position = Vec3.Zero;
			forward = Vec3.XAxis;
			up = Vec3.ZAxis;
			fov = new Degree( 0 );
			return false;
		}

		public float GetFadeCoefficient()
		{
			return fadeCoefficient;
		}

		public void GetMessage( out string text, out ColorValue color )
		{
			text = message;
			color = messageColor;
		}
	}
}
