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
    public class Krane : LogicEntityObject
    {
    
        HOCrane __ownerEntity;

        public Krane(HOCrane ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.Click += delegate( Dynamic __entity )
		{
			if( LogicSystemManager.Instance != null )
				Click( );
		};

        }

		public HOCrane Owner{ get{ return __ownerEntity; } }
		
		public void Click( )
		{
		  if (this.Owner.Enabled)
		  {
		    // A magnet on the cursor is consumed once, and the separate crane parts are replaced
		    // by the assembled "Krane" object.
		    if (GameMap.Instance.Cursor == "magnit.png")
		    {
		      GameMap.Instance.AddScreenMessage("inv_remove:magnit.png");
		      util.ObjectHide("Kran-osnova");
		      util.ObjectHide("Kran-stolb");
		      util.ObjectHide("Kran-stvol");
		      util.ObjectDisable("Kran-osnova");
		      util.ObjectDisable("Kran-stolb");
		      util.ObjectDisable("Kran-stvol");
		      util.ObjectShow("Krane");
		      util.ObjectEnable("Krane");
		    }
		    // The crane window opens on every enabled click, with or without the magnet.
		    GameMap.Instance.ShowWindow("Kran");
		     util.Exec("Skip kran");
		  }
	
		}	
		
    }
}
