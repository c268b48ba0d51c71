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
    public class button : LogicEntityObject
    {
    
        HOCollected __ownerEntity;

        public button(HOCollected ownerEntity)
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
		  // Any status other than 1 lets the click start the crane. The shown scripts later move
		  // KranInit through statuses 2, 3 and 4.
		  int status = util.ObjectGetStatus("KranInit");
		  if (status != 1)
		  {
		    HOCollected krukInit = Entities.Instance.GetByName("KranInit") as HOCollected;
		    if (krukInit != null)
		    {
		      // doAction runs the crane's init animation, and KranInit's Tick sets its status to 2
		      // when that animation ends.
		      krukInit.doAction();
			  krukInit.Enabled = true;
		      Owner.Enabled = false;
		      Owner.Collected = true;
		      util.StepProgress();
		    }
		    // Shows a hint only if the magnet has not been enabled yet. The note is struck out
		    // whether or not KranInit exists.
		    HOCollected magnit = Entities.Instance.GetByName("Magnit") as HOCollected;
		    if (magnit != null)
		      if (!magnit.Enabled)
		    GameMap.Instance.AddScreenMessage("help_disabled:add_magnit");
		    util.StrikeoutNote("4archi2krane");
		  }
		}
    }
}
