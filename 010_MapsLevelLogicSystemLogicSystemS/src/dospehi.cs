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
	/// Script for one collectible armour piece: a click collects it, and once all nine listed
	/// pieces are collected it adds a combined inventory item and reopens the knight step.
	/// </summary>
	public class dospehi : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private GameEntities.HOCollected __ownerEntity;

		public dospehi( GameEntities.HOCollected ownerEntity )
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
			// These nine names must match the list that map.DialogClosed enables on "knight1d_me".
			// The empty second array is the other list passed to IsAllItemsCollected.
			string[] ItemsToCollectBowl = new string[9]{ "Shield", "Sword", "Spear", "Helmet" , "Glove1" , "Glove2" , "Boot1" , "Boot2" , "Armour"  };
			string[] ItemsToDisplay = new string[0];
			
			// A click on a disabled owner does nothing.
			if(Owner.Enabled){
				
				Owner.ObjectCollected();
				
				util.StepProgress();
				// Shows the picture named in this owner's TextUserData.
				GameEntities.GameMap.Instance.AddScreenMessage("pic_add:" + Owner.TextUserData);
				
				
				
				// When all nine are in, the pictures are cleared and dospehi.png goes to the
				// inventory, which knight Status 1 accepts. Note b1, added in map, is struck out.
				if(util.IsAllItemsCollected(ItemsToCollectBowl, ItemsToDisplay)){
					GameEntities.GameMap.Instance.AddScreenMessage("pic_remove_all");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:dospehi.png, 28, 640");
					util.ObjectEnable("Ohrannik");
					util.ObjectShow("Question_Knight");
					util.AvatarHelp("speak_knight");
					
					util.StrikeoutNote("b1");
				}
			}
		}

	}
}
