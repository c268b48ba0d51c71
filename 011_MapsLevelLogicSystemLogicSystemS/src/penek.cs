/*
 * Handles clicks on the ten l4Penek stumps. Collecting all of them enables badtree_0, shows
 * Question_Tree and calls AvatarHelp with speak_tree. EasyMode collects without checking Enabled,
 * uses the EasyMode util variants and calls CollectRestObjects on completion. Normal mode skips
 * disabled owners.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class penek : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public penek( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += new GameEntities.HOCollected.ClickDelegate( delegate( GameEntities.Dynamic __entity ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			} );
		}
		
		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click()
		{
			string[] penki = new string[]{
				"l4Penek01_0", 
				"l4Penek02_0", 
				"l4Penek03_0",
				"l4Penek04_0", 
				"l4Penek05_0", 
				"l4Penek06_0", 
				"l4Penek07_0",
				"l4Penek08_0",
				"l4Penek09_0", 
				"l4Penek10_0"};
				
			// exceptions has no entries, so all ten names take part in the completion check.
			string[] exceptions = new string[] {};
			
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.StepProgress();
				
				util.AddSmallNoteEasyMode("e41", "Penki", penki);
				if ( util.IsAllItemsCollectedEasyMode(penki, exceptions) )
				{
					util.CollectRestObjects(penki, true);
					util.ObjectEnable("badtree_0");
					util.ObjectShow("Question_Tree");
					util.AvatarHelp("speak_tree");	
				}		
			}
			else
			{
				if (Owner.Enabled)
				{
					Owner.ObjectCollected();
					util.StepProgress();
					util.AddSmallNote("e41", "Penki", penki);
					
					// Only the click that completes the set enables badtree_0. Earlier clicks only
					// update note e41 and progress.
					if ( util.IsAllItemsCollected(penki, exceptions) )
					{
						util.ObjectEnable("badtree_0");
						util.ObjectShow("Question_Tree");
						util.AvatarHelp("speak_tree");	
					}
				}						
			}
		}
	}
}
