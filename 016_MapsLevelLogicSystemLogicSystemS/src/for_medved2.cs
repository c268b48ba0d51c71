/*
 * Handles clicks on one member of the five-name group in things2. While the owner is enabled, a
 * click marks it collected, steps progress and strikes a note keyed by the owner's TextUserData.
 * When the group counts as complete against "Medved", the code posts the "teleskop.png"
 * inventory-add message, strikes "t1", removes the notes under "t3" and plays avatar help
 * "give_things2".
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
   public class for_medved2 : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public for_medved2( HOCollected ownerEntity )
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
           string[] things2 = 
           { 
               "l8_Globus_0",
               "l8_Teleskop_0",
               "l8_lineika_0",
               "l8_Lypa_0",
               "l8_Kompas_0"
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
                // "x" strikes note "t3_x".
                util.StrikeoutNote("t3_" + Owner.TextUserData);

                if (util.IsAllItemsCollected(things2, medved))
                {
                    GameMap.Instance.AddScreenMessage("inv_add:teleskop.png, 31, 620");
                    util.StrikeoutNote("t1");
                    util.RemoveNotes("t3");
                    util.AvatarHelp("give_things2");
                }
            }
       }
   }
}
