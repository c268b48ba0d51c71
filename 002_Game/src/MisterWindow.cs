using GameEntities;

namespace Game
{
	/// <summary>
	/// Dress a figure from collected parts (the alien as a mister, a head from fruits): each
	/// "Oskolok" part is dragged onto its "zOskolok" mark. The layout is given by the caller, e.g.
	/// "GolovaPuzzle.gui".
	/// </summary>
	// Follows DoorWindow (drag each part onto its mark), like SnegovikWindow.
	public class MisterWindow : DoorWindow
	{
		public MisterWindow( string a_resource )
			: base( a_resource )
		{
		}
	}
}
