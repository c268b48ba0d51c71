/*
 * Two-stage object. At Status 0, a click plays error_telega, moves to Status 1, enables the five
 * l8_Koleso and l8_verevka pickups and creates notes b5 and b6. At Status 1, it resets the
 * inventory and opens TelegaPuzzle when telega_tools.png is on the cursor; otherwise it plays
 * error_telega2.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Renderer;
using GameEntities;
using System.Windows;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class telega : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public telega( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
		}

		[FieldSerialize]
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Status == 0)
			{
				util.Say( "error_telega");
				Owner.Status = 1;
				Owner.Enabled = false;

				util.AvatarHelp("find_koleso");
				string[] item = {"l8_Koleso1_0", "l8_Koleso2_0", "l8_verevka01_0", "l8_verevka02_0","l8_verevka03_0"}; 
				util.ObjectsEnable(item);
				
				string[] item1 =  {"l8_Koleso1_0", "l8_Koleso2_0"};
				string[] item2 = {"l8_verevka01_0", "l8_verevka02_0", "l8_verevka03_0"};

				// The notes use the same ids and groups that koleso refreshes on each pickup, in
				// the form matching EasyMode, so both scripts write the same notes.
				if (GameMap.Instance.EasyMode)
				{
					util.AddSmallNoteEasyMode("b5", "koleso", item1);
					util.AddSmallNoteEasyMode("b6", "verevka", item2);
				}
				else
				{
					util.AddSmallNote("b5", "koleso", item1);
					util.AddSmallNote("b6", "verevka", item2);
				}

				return;
			}
			if (Owner.Status == 1)
			{
				if (GameMap.Instance.IsCursor("telega_tools.png"))
				{
					// Status is not changed here, so a later click at Status 1 goes through the
					// same cursor check again.
					GameMap.Instance.AddScreenMessage("inv_reset");
					GameMap.Instance.ShowWindow("TelegaPuzzle");
				}
				else
				{
					util.Say("error_telega2");
				}
			}

		}

	}
}
