using GameEntities;

namespace Game
{
	/// <summary>
	/// Open the chest's ring lock: stop each spinning ring inside its target range. Root
	/// "SundukPuzzle".
	/// </summary>
	// Follows ZamokWindow (ring lock), with its own layout.
	public class SundukWindow : ZamokWindow
	{
		public SundukWindow()
			: base( "SundukPuzzle.gui" )
		{
		}
	}
}
