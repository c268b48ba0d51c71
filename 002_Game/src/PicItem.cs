using System;
using Engine.MathEx;

namespace Game
{
	/// <summary>
	/// A picture or a counter digit on the level's panel: shown and faded like an inventory item,
	/// with its image from the Pics folder.
	/// </summary>
	public class PicItem : InvertoryItem
	{
		public PicItem( Vec2 a_pos, string a_texture )
			: base( a_pos, a_texture )
		{
		}

		protected override string TextureFolder
		{
			get { return "Gui\\MyGUI\\Pics\\"; }
		}

		/// <summary>The picture's size in pixels.</summary>
		public Vec2 PicSize
		{
			get { return Size.Value; }
		}
	}
}
