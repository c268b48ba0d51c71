/*
 * Handles clicks on one member of a five-name group in things1. While the owner is enabled, a
 * click marks it collected, steps progress and strikes a note keyed by the owner's TextUserData.
 * When the group counts as complete against "Medved", the code posts the "veshi.png" inventory-add
 * message, strikes "r1", removes the notes under "r3" and plays avatar help "give_things1".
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
   public class for_medved : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public for_medved( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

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
           string[] things1 = 
           { 
               "l8_Shlapa2_0",
               "l8_Babochka_0",
               "l8_Ochki_0",
               "l8_Chemodan_0",
               "l8_trost_0",
           };

           string[] medved = 
           { 
               "Medved"
           };

            if (Owner.Enabled)
            {
                Owner.ObjectCollected();

                util.StepProgress();
                // The note key is built for each item; for example, an owner whose TextUserData is
                // "x" strikes note "r3_x".
                util.StrikeoutNote("r3_" + Owner.TextUserData);

                if (util.IsAllItemsCollected(things1, medved))
                {
                    GameMap.Instance.AddScreenMessage("inv_add:veshi.png, 43, 627");
                    util.StrikeoutNote("r1");
                    util.RemoveNotes("r3");
                    util.AvatarHelp("give_things1");
                }
            }
       }
   }
}
