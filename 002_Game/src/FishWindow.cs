using GameEntities;

namespace Game
{
	/// <summary>
	/// Fishing: press OK while the arrow is on the target, seven times. Root "FishPuzzle", or the
	/// root of the layout given by the caller (e.g. "AlienFishPuzzle.gui").
	/// </summary>
	// Follows PoisonWindow (timing game with a moving target), with its own layouts.
	public class FishWindow : PoisonWindow
	{
		public FishWindow()
		{
			resourceName = @"Gui\MyGUI\FishPuzzle.gui";
		}

		public FishWindow( string a_resource )
		{
			resourceName = resourcePath + a_resource;
		}
	}
}
