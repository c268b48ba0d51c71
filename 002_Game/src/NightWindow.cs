using GameEntities;

namespace Game
{
	/// <summary>
	/// Search the dark with the flashlight: releasing the mouse over the hidden "HiddenKrem"
	/// object solves it. Root "NightPuzzle".
	/// </summary>
	// Follows KremWindow (find one hidden object under a mouse-lit pane), with its own layout.
	public class NightWindow : KremWindow
	{
		public NightWindow()
		{
			resourceName = @"Gui\MyGUI\NightPuzzle.gui";
		}
	}
}
