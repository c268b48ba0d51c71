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
    public class KranInit : LogicEntityObject
    {
    
		/// <summary>
		/// Holds the playing "Init" animation, and only while it plays. Tick clears it when it
		/// ends.
		/// </summary>
		MeshObject.AnimationState currentAnimationState;


        HOCollected __ownerEntity;

        public KranInit(HOCollected ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.Click += delegate( Dynamic __entity )
		{
			if( LogicSystemManager.Instance != null )
				Click( );
		};

		ownerEntity.Tick += delegate( Entity __entity )
		{
			if( LogicSystemManager.Instance != null )
				Tick( );
		};

		ownerEntity.DoAction += delegate( Dynamic __entity )
		{
			if( LogicSystemManager.Instance != null )
				DoAction( );
		};

        }

		public HOCollected Owner{ get{ return __ownerEntity; } }

		
		public void Click( )
		{
            if (Owner.Enabled)
            {
              // A click does something only after the init animation has finished, since Tick is
              // what sets status 2.
              if (Owner.Status == 2)
              {
                if (GameMap.Instance.Cursor == "magnit.png")
                {
				    util.ObjectShow("Krane");
				    util.ObjectEnable("Krane");
				    util.ObjectHide("KranInit");
				    util.ObjectDisable("KranInit");
				    util.ObjectHide("Knight01");
				    util.ObjectDisable("Knight01");
				    util.ObjectShow("Knight01_Hidden");	
				    util.ObjectEnable("Knight01_Hidden");		  
				    util.StrikeoutNote("4archi2magnit3");	 
					Owner.Status = 3;
 					// Going to status 3 marks the crane as ready to carry, which is the status
 					// Region_0 checks for.
 					GameMap.Instance.AddScreenMessage("inv_remove:magnit.png");		   	    
 					GameMap.Instance.AddScreenMessage("help_enabled");
 					util.StepProgress();           
		  	    }
                else
		  	    {
                  util.Say("fix_kran");
                } 
			 }
			}
		}
		
        public void Tick()
           {
			 if (currentAnimationState != null)
			 {
				// The animation advances by the entity tick step, so AddTimer must have been
				// called for Tick to fire at all.
				currentAnimationState.AddTime(Entity.TickDelta);
				if (currentAnimationState.HasEnded())
				{
			  		currentAnimationState = null;
                    Owner.Status = 2;
				}
            }
		}
       
       	public void BubbleUp()
		{
			foreach (MapObjectAttachedObject attachedObject in Owner.AttachedObjects)
			{
				MapObjectAttachedMesh attachedMesh = attachedObject as MapObjectAttachedMesh;
				// Only the attached mesh aliased "KranInit" is animated. Every state except "Init"
				// is disabled so that no other animation plays over it.
				if (attachedMesh != null && attachedMesh.Alias == "KranInit")
                {
					MeshObject meshObject = attachedMesh.MeshObject;
					if (meshObject != null)
					{
						foreach (MeshObject.AnimationState state in meshObject.AnimationStates)
						{
							if (state.Name == "Init")
							{
								currentAnimationState = state;
								state.Enable = true;
								// No looping, so HasEnded can become true and Tick can move the
								// status on.
								state.Loop = false;
								Owner.AddTimer();
							}
							else
							{
								state.Enable = false;
							}
						}
					}
				}
			}
		}
       
		public void DoAction()
		{
		  BubbleUp();
		}

    }
}
