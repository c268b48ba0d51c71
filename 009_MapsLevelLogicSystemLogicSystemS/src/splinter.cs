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
    public class splinter : LogicEntityObject
    {
    
        HOCollected __ownerEntity;

        public splinter(HOCollected ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.Click += delegate( Dynamic __entity )
		{
			if( LogicSystemManager.Instance != null )
				Click( );
		};

        }

		public HOCollected Owner{ get{ return __ownerEntity; } }

		
		public void Click( )
		{
		  // The ten fragment names form one set. Collecting every one of them, with no main items,
		  // is what completes the set.
		  string[] items = new string[]{"Oblomok01","Oblomok02","Oblomok03","Oblomok04","Oblomok05",
		                                "Oblomok06","Oblomok07","Oblomok08","Oblomok09","Oblomok10"};
	      string[] mainItems = new string[] { };
		 
		  // Easy mode returns before the Enabled check, so a click counts here even if the owner
		  // is disabled.
		  if (GameMap.Instance.EasyMode)
		  {
		    util.StepProgress();
		    this.Owner.ObjectCollected();
		    util.AddSmallNoteEasyMode("5oblomok","Oblomok",items);
		    // When the last fragment is collected, the rest of the set is cleared and the door
		    // item is added to the inventory.
		    if (util.IsAllItemsCollectedEasyMode(items, mainItems))
		    {
			// Отвлекающие объекты убираем
		      util.CollectRestObjects(items, true);
		      GameMap.Instance.AddScreenMessage("inv_add:door.png, 3, 628,door");
		      util.AvatarHelp("place_peaces");
		    }
		    return;
		  }

		  // In normal mode only an enabled fragment counts, which keeps a second click on a
		  // collected piece from advancing progress twice.
		  if (Owner.Enabled)
		    {
		      util.StepProgress();
		      Owner.ObjectCollected();
		      util.AddSmallNote("5oblomok", "Oblomok", items);
		      if (util.IsAllItemsCollected(items, mainItems)) 
		      {
		        GameMap.Instance.AddScreenMessage("inv_add:door.png, 3, 628,door");
		        util.AvatarHelp("place_peaces");
		      }
		    }
		}
    }
}
