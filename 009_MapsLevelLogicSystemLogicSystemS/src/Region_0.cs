using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.UISystem;
using Engine.SoundSystem;
using GameCommon;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class Region_0 : LogicEntityObject
    {
    
        Region __ownerEntity;
        string __deliveredObjectName;

        public Region_0(Region ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.ObjectIn += delegate( Entity __entity, MapObject obj )
		{
			if( LogicSystemManager.Instance != null )
				ObjectIn( obj );
		};

		ownerEntity.ObjectOut += delegate( Entity __entity, MapObject obj )
		{
			if( LogicSystemManager.Instance != null )
				ObjectOut( obj );
		};

        }

		public Region Owner{ get{ return __ownerEntity; } }

		
		/// <summary>
		/// Status 3 means the crane is carrying an object. Only the object named in
		/// MagnetedObjectName finishes the step when it enters this region.
		/// </summary>
		public void ObjectIn( MapObject obj )
		{
		  int status = util.ObjectGetStatus("KranInit");
		  if (status == 3)
		  {
		    HOCollected collected = obj as HOCollected;
		    if (collected != null)
		    {
			  HOCrane krane = Entities.Instance.GetByName("Krane") as HOCrane;
		      // Krane is not null-checked here, so a missing "Krane" entity throws.
		      if (String.Compare(krane.MagnetedObjectName, collected.Name) == 0)
		      {
		        // Releasing the magnet and setting status 4 lets ObjectOut pick the step back up
		        // if the object leaves.
		        __deliveredObjectName = collected.Name;
		        collected.IsMagnetic = false;
		        krane.MagnetedObjectName = String.Empty;
		        krane.Enabled = false;
				util.ObjectSetStatus("KranInit", 4);
				util.Exec("Skip hide");
				GameMap.Instance.AddScreenMessage("CloseKranWindow");
				util.SayNPC("knight","repair_doors");
				util.StrikeoutNote("4archi");
				util.RemoveNotes("4archi");
				util.AvatarHelp("collect_peaces");
				util.ObjectDisable("Krane2");
				util.ObjectDisable("Knight01_Hidden");
				util.ObjectDisable("Knight02");
				util.StepProgress();            
		      }
		    }		  
		  }
		}
		
		public void ObjectOut( MapObject obj )
		{
		  HOCollected collected = obj as HOCollected;
		  int s = util.ObjectGetStatus("KranInit");
		  // If the delivered object leaves the region at status 4, it is re-magnetized and the
		  // crane goes back to status 3, so the delivery must be repeated.
		  if ((collected != null) && ( s == 4) && (String.Compare(__deliveredObjectName, collected.Name) == 0))
		  {
			  HOCrane krane = Entities.Instance.GetByName("Krane") as HOCrane;
			  if (krane != null)
			  {
			 	 krane.MagnetedObjectName = collected.Name;
			 	 collected.IsMagnetic = true;
			 	 krane.Enabled = true;
			 	 util.ObjectSetStatus("KranInit",3);
			  }
			  util.Say("archi_again");
		  }
		}
    }
}
