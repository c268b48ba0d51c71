/*
 * Handles clicks on the seven Zmea objects. Completing the set strikes out note j_zmei, adds
 * zmeia.png to the inventory and calls AvatarHelp with get_poison. EasyMode collects without
 * checking Enabled and adds a CollectRestObjects call. Normal mode ignores disabled owners.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class zmeya : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public zmeya( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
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
			// Lists the seven Zmea objects used for note k41 and for the completion check.
			string[] gribs = new string[]{
				"Zmea01_0",
				"Zmea02_0",
				"Zmea03_0",
				"Zmea04_0",
				"Zmea05_0",
				"Zmea06_0",
				"Zmea07_0",
			};
			
			string[] exceptions = new string[] {};
			
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.StepProgress();

				util.AddSmallNoteEasyMode("k41", "zmeya", gribs);
				if ( util.IsAllItemsCollectedEasyMode(gribs, exceptions) )
				{
					util.CollectRestObjects(gribs, true); 
					util.StrikeoutNote("j_zmei");
					// This inv_add message carries a fourth field, zmeya, after the position
					// values used by the other inv_add messages.
					GameMap.Instance.AddScreenMessage("inv_add:zmeia.png, 25, 623,zmeya");
					util.AvatarHelp("get_poison");	
				}
			}
			else
			{
				if (Owner.Enabled)
				{
					Owner.ObjectCollected();
					util.StepProgress();

					util.AddSmallNote("k41", "zmeya", gribs);
					if ( util.IsAllItemsCollected(gribs, exceptions) )
					{
						util.StrikeoutNote("j_zmei");
						GameMap.Instance.AddScreenMessage("inv_add:zmeia.png, 25, 623,zmeya");
						util.AvatarHelp("get_poison");	
					}
				}
			}
		}
	}
}
