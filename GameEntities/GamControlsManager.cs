using System;

namespace GameCommon
{
	/// <summary>
	/// The game's controls manager: the game controls held down by the player. The hidden-object
	/// game is played with the mouse on the UI controls and holds no game control, so releasing
	/// them all (when a cut scene starts) has nothing to release.
	/// </summary>
	public class GamControlsManager
	{
		static GamControlsManager instance;

		public static GamControlsManager Instance
		{
			get
			{
				if( instance == null )
					instance = new GamControlsManager();
				return instance;
			}
		}

		/// <summary>Releases every game control held down.</summary>
		public void DoKeyUpAll()
		{
		}
	}
}
