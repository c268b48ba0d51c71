/*
 * Counts pieces of the nine-item set that map enables when the alien1c dialog closes. A click on
 * an enabled piece collects it, advances progress and strikes out its own "a3_" note. When util
 * reports the set complete for Alien1, the newspaper item leaves the inventory and
 * mister_items.png is added.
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
	public class mister_items : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public mister_items( HOCollected ownerEntity )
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
             // Disabled pieces are ignored, and unlike dama_items and robot_items there is no
             // separate easy-mode path.
             if (Owner.Enabled){

		string[] collectedList = {"l12_Ysi_0","l12_Shtani_0","l12_Shlapa_0","l12_Sapogi_0","l12_Rybashka_0","l12_Pidjachek_0","l12_Parik_0","l12_Ochki_0","l12_Galstyk_0"};
		string[] rewardList = {"Alien1"};

				Owner.ObjectCollected();	
				util.StepProgress();
				// This key matches the black note map built from the same TextUserData, so that
				// value must not change between the two.
				util.StrikeoutNote("a3_"+Owner.TextUserData);
				if (util.IsAllItemsCollected(collectedList, rewardList)){
												GameMap.Instance.AddScreenMessage("inv_remove:gazeta.png");
												GameMap.Instance.AddScreenMessage("inv_add:mister_items.png, 25, 624");
												util.AvatarHelp("give_mister_items");
				}
            }
		}

	}
}
