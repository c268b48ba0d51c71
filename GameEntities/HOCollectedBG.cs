using System;
using Engine.MapSystem;

namespace GameEntities
{
	/// <summary>
	/// A close-up scene set in the level (the inside of a dog house): the objects to find in it are
	/// attached to it, and its level logic detaches them one by one. Its background is the attached
	/// object of the alias "Background", which the level logic keeps behind the objects.
	/// </summary>
	public class HOCollectedBG : HOCollected
	{
		public HOCollectedBG()
		{
		}

		/// <summary>The attached background of the scene; null when it has none.</summary>
		public MapObjectAttachedObject Background
		{
			get { return GetAttachedObjectByAlias( "Background" ); }
		}
	}
}
