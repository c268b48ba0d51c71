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
	/// Horse picture: every click while enabled opens the PicHorse window. Only the first click
	/// also starts the search for the six parts.
	/// </summary>
	public class pic_horse : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private GameEntities.HOCollected __ownerEntity;

		public pic_horse( GameEntities.HOCollected ownerEntity )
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
			
			// These six names must match the list that tools.Click checks. The single-item arrays
			// feed separate progress notes.
			string[] ItemsToCollect = new string[6]{ "Brevno1", "Brevno2", "Brevno3", "Topor" , "Saw" , "Kuvalda"  };
			string[] ItemsForBrevno = new string[3]{ "Brevno1", "Brevno2", "Brevno3" };
			string[] ItemsForTopor = new string[1]{ "Topor" };
			string[] ItemsForSaw = new string[1]{ "Saw" };
			string[] ItemsForKuvalda = new string[1]{ "Kuvalda" };
			
			if(Owner.Enabled){
				GameEntities.GameMap.Instance.ShowWindow("PicHorse");
				
				// Status goes from 0 to 1 here, so the parts are enabled, the notes b31–b35 are
				// added and progress is stepped once. Later clicks only reopen the window.
				if(Owner.Status<1){
					util.Say("Smile", "see_horsepic");
					util.EnableItemsToCollected(ItemsToCollect);
					Owner.Status = 1;
					
					util.AvatarHelp("find_elements");
					util.AddSmallNote("b31", "\n");
					util.AddSmallNote("b32", "Brevno", ItemsForBrevno);
					util.AddSmallNote("b33", "Topor", ItemsForTopor);
					util.AddSmallNote("b34", "Kuvalda", ItemsForKuvalda);
					util.AddSmallNote("b35", "Saw", ItemsForSaw);
					util.StepProgress();
				}

			}
		}

	}
}
