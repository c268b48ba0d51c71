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
	/// Script for one horse part: a click collects it, refreshes the part notes and, once all six
	/// are collected, gives the assembled horse item.
	/// </summary>
	public class tools : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private GameEntities.HOCollected __ownerEntity;

		public tools( GameEntities.HOCollected ownerEntity )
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
			// Must list the same six names as pic_horse, which enabled them. The empty array is
			// the other list for IsAllItemsCollected.
			string[] ItemsToCollect = new string[6]{ "Brevno1", "Brevno2", "Brevno3", "Topor" , "Saw" , "Kuvalda"  };
			string[] ItemsToCollectRest = new string[0];
			
			string[] ItemsForBrevno = new string[3]{ "Brevno1", "Brevno2", "Brevno3" };
			string[] ItemsForTopor = new string[1]{ "Topor" };
			string[] ItemsForSaw = new string[1]{ "Saw" };
			string[] ItemsForKuvalda = new string[1]{ "Kuvalda" };
			
			// A click on a disabled part does nothing.
			if(Owner.Enabled){
				Owner.ObjectCollected();
				util.StepProgress();
				
				// Re-adds notes b32–b35 under the same keys pic_horse used, after this part is
				// collected.
				util.AddSmallNote("b32", "Brevno", ItemsForBrevno);
				util.AddSmallNote("b33", "Topor", ItemsForTopor);
				util.AddSmallNote("b34", "Kuvalda", ItemsForKuvalda);
				util.AddSmallNote("b35", "Saw", ItemsForSaw);
				
				
				// After the sixth part, for-horse.png enters the inventory. Its trailing pic_horse
				// is the name map.InvertoryItemClick checks to run PicHorsePuzzle.
				if(util.IsAllItemsCollected(ItemsToCollect, ItemsToCollectRest)){
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:for-horse.png, 18, 625,pic_horse");
					util.AvatarHelp("made_horse");
					
				}
			}	
		}

	}
}
