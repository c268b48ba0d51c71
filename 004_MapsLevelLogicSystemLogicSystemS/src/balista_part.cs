/*
 * Turns a click on one of fifteen listed part objects into collection progress toward enabling
 * l10_Katapulta_0. The constructor hooks the owner's Click event. Click marks the part collected,
 * advances the progress bar and updates an on-screen counter. Once enough parts are in, it posts
 * the inventory, note and hint changes. Easy mode needs only half the parts and completes the rest
 * itself, while normal mode needs every part and reacts only while the owner is enabled.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.MapSystem;
using GameCommon;
using GameEntities;
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class balista_part : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public balista_part( HOCollected ownerEntity ) : base( ownerEntity)
		{
			__ownerEntity = ownerEntity;
			// The handler ignores its argument and forwards to this instance's Click only while a
			// LogicSystemManager instance exists.
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if (LogicSystemManager.Instance != null)
					this.Click();
			};
		}
		
		public HOCollected Owner
		{
		    get { return __ownerEntity; }
		}
		
		
		
		
		public void Click()
		{
		     string[] objList = new string[]
                {"l10_Ballista01_0", "l10_Ballista02_0", "l10_Ballista03_0", "l10_Ballista04_0",
                 "l10_Ballista05_0", "l10_Ballista06_0", "l10_Ballista07_0", "l10_Ballista08_0",
                 "l10_Ballista09_0", "l10_Ballista10_0", "l10_Ballista11_0", "l10_Ballista12_0",
                 "l10_Ballista13_0", "l10_Ballista14_0", "l10_Ballista15_0"};
		    string[] subjList = new string[] { "l10_Katapulta_0" };
            if (GameMap.Instance.EasyMode)
            {
                {
                    Owner.ObjectCollected();
                    util.StepProgress();
                    // The easy-mode target is half the list rounded up: 15 names give
                    // Math.Ceiling(7.5) = 8, so with 3 collected the counter message reads
                    // 'detail, 5'.
                    int objCount = (int)Math.Ceiling(objList.Length / 2.0f);
                    int objCurrent = util.CollectedItemsCount(objList);
                    GameMap.Instance.AddScreenMessage("counter_update:detail, " + (objCount - objCurrent));
                    if (util.IsAllItemsCollectedEasyMode(objList, subjList))
                    {
                        // By this point the easy-mode check has disabled every listed part it
                        // found and enabled l10_Katapulta_0. CollectRestObjects then handles the
                        // still uncollected parts and steps progress once for each, so the bar
                        // counts all fifteen.
                        util.CollectRestObjects(objList, true);
                        GameMap.Instance.AddScreenMessage("pic_remove:detail.png");
                        GameMap.Instance.AddScreenMessage("inv_add:balista.png, 23, 673");
                        util.RemoveNotes("b1");
                        util.AvatarHelp("made_katapulta");
                    }
                }
            }
            else
            {
                if (Owner.Enabled)
                {
                    Owner.ObjectCollected();
                    util.StepProgress();
                    int current = util.CollectedItemsCount(objList);
                    // Normal mode counts down from the full list length, so 3 collected gives
                    // 'detail, 12'.
                    GameMap.Instance.AddScreenMessage("counter_update:detail, " + (objList.Length - current));
                    if (util.IsAllItemsCollected(objList, subjList))
                    {
                        GameMap.Instance.AddScreenMessage("pic_remove:detail.png");
                        GameMap.Instance.AddScreenMessage("inv_add:balista.png, 23, 673");
                        util.RemoveNotes("b1");
                        util.AvatarHelp("made_katapulta");
                    }
                }
            }
		    
		}
		
	}
}
