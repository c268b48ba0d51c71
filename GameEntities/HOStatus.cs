using System;

namespace GameEntities
{
	/// <summary>
	/// Values of HOCollected.Status that the game itself sets. Other values are the level logic's
	/// own steps.
	/// </summary>
	public static class HOStatus
	{
		/// <summary>The object was set going by the player's machine (a torch lit by the cloud's lightning).</summary>
		public const int Work = 1;
	}
}
