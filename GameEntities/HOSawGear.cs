using System;

namespace GameEntities
{
	/// <summary>
	/// The saw of the mine level: the player brings it its gears and sets them in the saw-gears
	/// puzzle. Its level logic keeps the steps in Status.
	/// </summary>
	public class HOSawGear : HOCollected
	{
		public HOSawGear()
		{
		}
	}
}
