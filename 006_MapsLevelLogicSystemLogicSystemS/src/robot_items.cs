/*
 * Counts the six robot parts that map enables when the alien3a dialog closes, with separate easy
 * and normal paths as in dama_items. Each collected part refreshes note c3. When util reports the
 * set complete for Alien3, the drawing item is removed and robot_items.png is added for alien3 to
 * accept at status 1. The Question_Alien3 marker is then shown.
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
	public class robot_items : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public robot_items( HOCollected ownerEntity )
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
                             // This list must equal the one map enables in its "alien3a" branch.
                             string[] collectedList = {"l12_Robot-1_0","l12_Robot-2_0","l12_Robot-3_0","l12_Robot-4_0","l12_Robot-5_0","l12_Robot-6_0"};
                             string[] rewardList = {"Alien3"};

							// Easy mode skips the Enabled check and updates c3 with the easy-mode
							// variant. On completion it calls CollectRestObjects before the shared
							// reward steps. The return stops the normal path from running as well.
							if (GameMap.Instance.EasyMode){

              				  Owner.ObjectCollected();
							  util.StepProgress();
							  util.AddSmallNoteEasyMode("c3","robot_things",collectedList);
							  if (util.IsAllItemsCollectedEasyMode(collectedList,rewardList)){
							  	util.CollectRestObjects(collectedList, true);
								GameMap.Instance.AddScreenMessage("inv_remove:chertej.png");
								GameMap.Instance.AddScreenMessage("inv_add:robot_items.png, 30, 622");
								util.AvatarHelp("give_robot_items");
								util.ObjectShow("Question_Alien3");
							  }
							  return;

							  }

             // Normal mode acts only on enabled parts, and its reward steps repeat the easy-mode
             // ones without CollectRestObjects.
             if (Owner.Enabled){
				Owner.ObjectCollected();
				util.StepProgress();
				util.AddSmallNote("c3","robot_things",collectedList);
				if (util.IsAllItemsCollected(collectedList, rewardList)){
				GameMap.Instance.AddScreenMessage("inv_remove:chertej.png");
				GameMap.Instance.AddScreenMessage("inv_add:robot_items.png, 30, 622");
				util.AvatarHelp("give_robot_items");
				util.ObjectShow("Question_Alien3");
				}
				}
		}

	}
}
