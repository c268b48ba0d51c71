using GameEntities;

namespace Game
{
	/// <summary>
	/// Load oxygen at the well: stop the arrow inside each "Finish" zone, five times. Root
	/// "KolodetsPuzzle".
	/// </summary>
	// Follows KislorodWindow (oxygen timing game), with its own layout.
	public class KolodetsWindow : KislorodWindow
	{
		public KolodetsWindow()
		{
			resourceName = @"Gui\MyGUI\KolodetsPuzzle.gui";
		}
	}
}
