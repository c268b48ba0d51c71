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
    /// <summary>
    /// Logic script for an HOCannon: a click posts a message that names the clicked cannon, so one
    /// handler serves every cannon on the map.
    /// </summary>
    public class cannon : LogicEntityObject
    {
    
        HOCannon __ownerEntity;

        public cannon(HOCannon ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		// Clicks are forwarded only while a LogicSystemManager exists, so no script logic runs
		// without one.
		ownerEntity.Click += delegate( Dynamic __entity )
		{
			if( LogicSystemManager.Instance != null )
				Click( );
		};

        }

		public HOCannon Owner{ get{ return __ownerEntity; } }

		
		public void Click( )
		{
          // A disabled cannon ignores clicks and posts nothing.
          if (__ownerEntity.Enabled)
          GameMap.Instance.AddScreenMessage("CannonWindow:" + this.Owner.Name);
		}


    }
}
