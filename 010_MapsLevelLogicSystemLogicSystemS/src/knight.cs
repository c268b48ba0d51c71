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
	/// Knight conversation driven by Owner.Status: 0 starts talk, 1 waits for the armour, 2 waits
	/// for the horse, 3 has no branch, so later clicks do nothing.
	/// </summary>
	public class knight : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private GameEntities.HOCollected __ownerEntity;

		public knight( GameEntities.HOCollected ownerEntity )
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
			
			// Each step disables the owner, so the next click needs it enabled again by other
			// code. The dialog names continue in map.DialogClosed.
			if(Owner.Status == 0){
				util.Say("knight1a_me");
				Owner.Status = 1;
				util.ObjectHide("Question_Knight");
				
				Owner.Enabled = false;
			}
			else if(Owner.Status == 1){
				// Without dospehi.png on the cursor only a prompt is shown and Status stays 1, so
				// the player can click again.
				if(GameEntities.GameMap.Instance.IsCursor("dospehi.png")){
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:dospehi.png");
					util.Say("knight2a_me");
					Owner.Status = 2;
					Owner.Enabled = false;
					util.ObjectHide("Question_Knight");
					util.StepProgress();
				}else{
					util.Say("give_dospehi");
				}
			}
			else if(Owner.Status == 2){
				// Accepting the horse removes the notes passed as "b" and moves to Status 3;
				// closing "knight3a" then unlocks the deer in map.
				if(GameEntities.GameMap.Instance.IsCursor("small-horse.png")){
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:small-horse.png");
					util.SayNPC("knight", "knight3a");
					Owner.Status = 3;
					Owner.Enabled = false;
					util.ObjectHide("Question_Knight");
					
					util.RemoveNotes("b");
					util.StepProgress();
				}else{
					util.Say("give_horse");
				}
			}
		}

	}
}
