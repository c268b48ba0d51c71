using GameEntities;

namespace Game
{
	/// <summary>
	/// Put the collected lamps back into the android: each "Oskolok" lamp is dragged onto its
	/// "zOskolok" socket. Root "LampPuzzle".
	/// </summary>
	// Follows DoorWindow (drag each part onto its mark), with its own layout.
	public class LampWindow : DoorWindow
	{
		public LampWindow()
			: base( "LampPuzzle.gui" )
		{
		}
	}
}
