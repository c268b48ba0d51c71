using System;

namespace GameEntities
{
	/// <summary>
	/// A cannon ball: the cannon's level logic creates it at the muzzle and sets it flying; what it
	/// hits is told DoOnHitBullet.
	/// </summary>
	public class HOYadro : HOCollected
	{
		public HOYadro()
		{
		}
	}
}
