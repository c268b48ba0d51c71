/*
 * Handles a click on one of the ten items that map.DialogClosed enables when "alien2a" closes.
 * Each handled click collects the owner, advances progress and refreshes note b3. When util
 * reports the whole list collected for Alien2, the click adds dama_items.png to the inventory,
 * which alien2 later accepts. Easy mode and normal mode take separate paths.
 */
using Engine;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.Utils;
using Engine.FileSystem;
using GameEntities;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class dama_items : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public dama_items( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
                             // This list must equal the one map enables in its "alien2a" branch,
                             // or the completion check and the note disagree.
                             string[] collectedList = {"l12_Bysi_0","l12_Dress_0","l12_Kolco_0","l12_Lif_0","l12_Mishka_0","l12_Pomada_0","l12_Pydra_0","l12_Rascheska_0","l12_Sumka_0","l12_Tyfli_0"};
                             string[] rewardList = {"Alien2"};

							// Easy mode collects without checking Owner.Enabled and uses the
							// easy-mode note and completion check. On completion it calls
							// CollectRestObjects on the list. The return keeps the normal path
							// from also running.
							if (GameMap.Instance.EasyMode){

              				  Owner.ObjectCollected();
							  util.StepProgress();
							  util.AddSmallNoteEasyMode("b3","women_things",collectedList);
							  if (util.IsAllItemsCollectedEasyMode(collectedList,rewardList)){
							  	util.CollectRestObjects(collectedList, true);
								GameMap.Instance.AddScreenMessage("inv_add:dama_items.png, 44, 633");
								util.AvatarHelp("give_dama_items");
							  }
							  return;

							  }

             				 // Normal mode ignores clicks on disabled items, and its completion
             				 // step has no CollectRestObjects call.
             				 if (Owner.Enabled){
								Owner.ObjectCollected();
								util.StepProgress();
								util.AddSmallNote("b3","women_things",collectedList);
								if (util.IsAllItemsCollected(collectedList, rewardList)){
									GameMap.Instance.AddScreenMessage("inv_add:dama_items.png, 44, 633");
									util.AvatarHelp("give_dama_items");
								}
								}
		}

	}
}
