/*
 * Each click collects one of the l8_Koleso or l8_verevka pickups. When both groups are complete,
 * it adds telega_tools.png to the inventory, enables l8_Telega_0 and shows the fix_telega hint.
 * The telega script enables these five objects and creates notes b5 and b6 on its first click,
 * then accepts telega_tools.png at its Status 1.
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
	public class koleso : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public koleso( HOCollected ownerEntity )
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
			string[] items = {"l8_Koleso1_0", "l8_Koleso2_0","l8_verevka01_0","l8_verevka02_0","l8_verevka03_0"}; 
			string[] ex = {""};

			// item1 and item2 split items into two wheel names and three rope names. Two plus
			// three gives the five that normal mode checks at once.
			string [] item1 =  {"l8_Koleso1_0", "l8_Koleso2_0"};
			string [] item2 = {"l8_verevka01_0", "l8_verevka02_0", "l8_verevka03_0"};


			// Easy mode checks each group before refreshing notes b5 and b6. Only when both groups
			// are done are the rest of items collected and l8_Telega_0 enabled.
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.StepProgress();

				bool isAllCollected1 = util.IsAllItemsCollectedEasyMode(item1, ex);
				bool isAllCollected2 = util.IsAllItemsCollectedEasyMode(item2, ex);

				util.AddSmallNoteEasyMode("b5", "koleso", item1);
				util.AddSmallNoteEasyMode("b6", "verevka", item2);


				if (isAllCollected1)
					if (isAllCollected2)
					{
						util.CollectRestObjects(items, true);
						GameMap.Instance.AddScreenMessage("inv_add:telega_tools.png, 35, 626");
						util.ObjectEnable("l8_Telega_0");
						util.AvatarHelp("fix_telega");
					}
			}
			else
			{


				// Normal mode ignores a disabled owner and runs the completion check before
				// refreshing the notes. This is the reverse of koster_ingridients, which refreshes
				// first.
				if (Owner.Enabled)
				{
					Owner.ObjectCollected();
					util.StepProgress();

				
					if (util.IsAllItemsCollected(items, ex))
					{
						GameMap.Instance.AddScreenMessage("inv_add:telega_tools.png, 35, 626");

						util.ObjectEnable("l8_Telega_0");
						util.AvatarHelp("fix_telega");
					}

					util.AddSmallNote("b5", "koleso", item1);
					util.AddSmallNote("b6", "verevka", item2);
				}
			
			}

		}


	}
}
