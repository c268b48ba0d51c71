using System;

namespace GameEntities
{
	/// <summary>
	/// The flying boat of the first level. It is set going (doAction) when the crane puts its gears
	/// in place; its level logic flies it along its curves.
	/// </summary>
	public class HOFlyBoat : HOCollected
	{
		public HOFlyBoat()
		{
		}
	}
}
