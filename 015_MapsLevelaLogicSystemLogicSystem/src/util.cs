using System;
using Engine.EntitySystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Level 7a builds with the helpers of level 6 (013's util.cs); this part adds its own check.
	/// </summary>
	public static partial class util
	{
		/// <summary>
		/// Counts the penguins (and the swing) still in the scene again on the task note, and when
		/// every one is cleared strikes out the task.
		/// </summary>
		public static void Level7aTestPinguins()
		{
			string[] pinguinsList = new string[] { "Pinguin1_0", "Pinguin1_1", "Pinguin1_2", "Pinguin1_3",
				"Pinguin1_4", "Pinguin1_5", "Pinguin1_6", "Pinguin1_7", "Pinguin1_8", "l7a_Kacheli_0" };
			AddSmallNote( "a5", "pinguin", pinguinsList );

			foreach( string name in pinguinsList )
			{
				HOCollected pinguin = Entities.Instance.GetByName( name ) as HOCollected;
				if( pinguin != null && !pinguin.Collected )
					return;
			}
			StrikeoutNote( "a0" );
		}
	}
}
