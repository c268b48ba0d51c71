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
    public class shield : LogicEntityObject
    {
    
        /// <summary>
        /// Serialized so the shield keeps its open or closed state across a save and load.
        /// </summary>
        [FieldSerialize]
        public bool open;

        HOCollected __ownerEntity;

        public shield(HOCollected ownerEntity)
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
		  ServoMotor servoOpen = Owner.PhysicsModel.GetMotor("servoMotorOpen") as ServoMotor;
		  ServoMotor servoClose = Owner.PhysicsModel.GetMotor("servoMotorClose") as ServoMotor;
		  // Without both servo motors on the physics model, a click does nothing at all.
		  if ((servoOpen != null) && (servoClose != null))
		  {
		    // Opening turns on the button and advances progress once. The owner is then disabled
		    // and marked collected, so the close branch below is reached only if it gets clicked
		    // again.
		    if (!open)
		    {
		      servoOpen.Enabled = true;
		      servoClose.Enabled = false;
		      open = !open;
		      util.ObjectEnable("Button");
		      util.StepProgress();            
		      Owner.Enabled = false;
		      Owner.Collected = true;
		      return;
		    }
		     servoClose.Enabled = true;
		     servoOpen.Enabled = false;
		     open = !open;
		     util.ObjectDisable("Button");
		  }
		}
    }
}
