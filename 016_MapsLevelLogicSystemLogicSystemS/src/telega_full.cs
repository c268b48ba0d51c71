/*
 * Starts the owner moving along its path once. The first click at Status 0 steps progress, sets
 * Status to 1, disables the owner, shows avatar help "take_lopata" and sets FollowPath with a
 * timer. When the owner raises TrackFinished, note "b4" is struck and "l8_Lopata_0" is enabled.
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
   public class telega_full : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public telega_full( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

           ownerEntity.Click += delegate (Dynamic __entity) 
           {
               if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) 
                   Click(); 
           };

           // TrackFinished is wired under the same guard as Click, so it also runs only while
           // LogicSystemManager.Instance is non-null.
           ownerEntity.TrackFinished += delegate (Dynamic __entity) 
           {
               if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) 
                   TrackFinished(); 
           };
		}

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
            // Later clicks find Status at 1 and do nothing, so the movement is started only once
            // while Status stays nonzero.
            if (Owner.Status == 0)
            {
                util.StepProgress();
                Owner.Status = 1;
                Owner.Enabled = false;
                util.AvatarHelp("take_lopata");
                Owner.MoveOnPath = MoveTypes.FollowPath;
                Owner.AddTimer();
            }
       }

       public void TrackFinished()
       {
           util.StrikeoutNote("b4");
           util.ObjectEnable("l8_Lopata_0");
       }
   }
}
