/*
 * Snowman variant of DoorWindow that uses its own GUI resource. Before each completion check in
 * the base class, it reorders the shard controls.
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// Окно диалога для Снеговика.
	/// </summary>
	public class SnegovikWindow : DoorWindow
	{
		public SnegovikWindow()
		{
			resourceName = "Gui\\MyGUI\\SnegovikPuzzle.gui";
		}

		public SnegovikWindow( string a_resource )
		{
			resourceName = resourcePath + a_resource;
		}

		protected override bool TestForComplite()
		{
			// Going from Oskolok8 down to Oskolok1 brings each shard forward in turn, leaving
			// Oskolok1 in front. Missing shards are skipped.
			for( int i = 8; i > 0; i-- )
			{
				string shardName = "Oskolok" + i;
				Control c = Controls[Name + "\\" + shardName];
				if( c != null )
				{
					window.Controls.BringToFront( c );
				}
			}
			return base.TestForComplite();
		}
	}
}
