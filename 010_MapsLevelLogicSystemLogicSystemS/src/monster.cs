/// <summary>
/// Defines a script of the 'HOCollected' entity type.
/// </summary>
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.PhysicsSystem;
using Engine.MathEx;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Monster fed in two stages by Owner.Status: 0 needs flowers.png, 1 needs hearts.png, and 2
	/// has no branch, so later clicks do nothing.
	/// </summary>
	public class monster : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private GameEntities.HOCollected __ownerEntity;

		public monster( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};

		}

		//This object entity
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		//
		// event: Click: Level 3 Logic System Script
		//
		public void Click()
		{
			
			// Without the right item on the cursor only a prompt plays and Status stays put. On
			// success the item is removed and the stone knight is reopened for its next lines.
			if(Owner.Status == 0){
				if(GameEntities.GameMap.Instance.IsCursor("flowers.png")){
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:flowers.png");
					
					Owner.Enabled = false;
					Owner.Status = 1;
					util.ObjectEnable("Stone-Knight-1");
					util.ObjectShow("Question_StoneKnight");
					util.SayNPC("monster", "niam-niam");
					util.AvatarHelp("speak_stoneknight");
					// "d2" and "d10" match the flower notes d20/d21 and d10 added on
					// stoneknight1c.
					util.RemoveNotes("d2");
					util.StrikeoutNote("d10");
					util.StepProgress();
				}else{
					util.Say("give_flowers");
				}
			}
			else if(Owner.Status == 1){
				// The owner was disabled after the flowers, so this branch runs only after other
				// code enables it again.
				if(GameEntities.GameMap.Instance.IsCursor("hearts.png")){
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:hearts.png");
					Owner.Enabled = false;
					Owner.Status = 2;
					util.ObjectEnable("Stone-Knight-1");
					util.ObjectShow("Question_StoneKnight");
					util.SayNPC("monster", "niam-niam");
					util.AvatarHelp("speak_stoneknight");
					// "d4" and "d30" match the heart notes added on stoneknight2b.
					util.RemoveNotes("d4");
					util.StrikeoutNote("d30");
					
					util.StepProgress();
					
				}else{
					util.Say("give_hearts");
				}
			}
		}

	}
}
