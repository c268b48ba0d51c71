/*
 * Each click marks the HOCollected entity collected, steps progress and updates the small note
 * "q3" for the five names in karandashi. When the group counts as complete against "Medved", the
 * code posts the karandashi.png inventory-add message, strikes "q1", removes "q3" and plays avatar
 * help "give_pencil". Easy mode handles the click even when the owner is disabled.
 */
#region Using directives

using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

#endregion

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
   public class karandash : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public karandash( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

               // The handler calls Click only while LogicSystemManager.Instance is non-null;
               // without it, clicks are ignored.
               ownerEntity.Click += delegate (Dynamic __entity) 
               {
                   if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) 
                        Click(); 
               };
		}

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
           string[] karandashi = 
           { 
               "l8_Karandash1_0",
               "l8_Karandash2_0",
               "l8_Karandash3_0",
               "l8_Karandash4_0",
               "l8_Karandash5_0",
           };

           string[] medved = 
           { 
               "Medved"
           };

            // The easy and normal branches differ in three ways: easy mode makes no Enabled check,
            // it calls the EasyMode variants of AddSmallNote and IsAllItemsCollected, and it adds
            // a CollectRestObjects call on completion.
            if (GameMap.Instance.EasyMode)
            {
                Owner.ObjectCollected();

                util.StepProgress();
                util.AddSmallNoteEasyMode("q3", "pencil", karandashi);

                if (util.IsAllItemsCollectedEasyMode(karandashi, medved))
                {
                    util.CollectRestObjects(karandashi, true);
                    GameMap.Instance.AddScreenMessage("inv_add:karandashi.png, 35, 638");
                    util.StrikeoutNote("q1");
                    util.RemoveNote("q3");
                    util.AvatarHelp("give_pencil");
                }
            }
            else if (Owner.Enabled)
            {
                Owner.ObjectCollected();

                util.StepProgress();
                util.AddSmallNote("q3", "pencil", karandashi);

                if (util.IsAllItemsCollected(karandashi, medved))
                {
                    GameMap.Instance.AddScreenMessage("inv_add:karandashi.png, 35, 638");
                    util.StrikeoutNote("q1");
                    util.RemoveNote("q3");
                    util.AvatarHelp("give_pencil");
                }
            }
       }
   }
}
