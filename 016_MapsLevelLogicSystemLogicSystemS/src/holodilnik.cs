/*
 * Makes the owning entity a one-time trigger. The first click, made while Status is 0, disables
 * the owner, sets Status to 1, plays "too_heavy", enables "Kran" and "Krane" and shows avatar
 * help.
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
   public class holodilnik : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public holodilnik( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

           ownerEntity.Click += delegate (Dynamic __entity) 
           {
               if (LogicSystemManager.Instance != null) 
                   Click(); 
           };
		}

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
            // Any later click finds Status at 1 and does nothing, so the enables run once while
            // Status stays nonzero.
            if(Owner.Status == 0)
            {
                Owner.Enabled = false;
                Owner.Status = 1;
                util.Say("too_heavy");
                util.ObjectEnable("Kran");
                util.AvatarHelp("take_holodilnik");
                util.ObjectEnable("Krane");
            }
       }
   }
}
