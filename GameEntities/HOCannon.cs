using System;

namespace GameEntities
{
	/// <summary>A cannon of a level: the player aims it with the cannon panel and fires it at the objects of the level.</summary>
	public class HOCannon : HOCollected
	{
		public HOCannon()
		{
		}
	}
}
