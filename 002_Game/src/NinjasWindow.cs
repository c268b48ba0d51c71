using GameEntities;

namespace Game
{
	/// <summary>
	/// Find the ninjas hidden in the picture: every "Bad" child clicked on an opaque pixel is
	/// hidden, and the puzzle completes once none is left. Root "NinjasPuzzle".
	/// </summary>
	// Follows GoldCoinsWindow (click away every hidden "Bad" item), with its own layout.
	public class NinjasWindow : GoldCoinsWindow
	{
		public NinjasWindow()
			: base( "NinjasPuzzle.gui" )
		{
		}
	}
}
