/*
 * On the first click, at Status 0, picks up lopata and makes the six Chernozem objects
 * collectable, which opens the chernozem step.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class lopata : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public lopata( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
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
			if (Owner.Status == 0)
			{
				Owner.FlyToInvertory();
				util.StepProgress();
				
				Owner.Enabled = false;
				
				// These names must match the items list in chernozem. That script checks
				// completion over the same names and refreshes the same m42 note.
				string[] items = new string[]
				{
					"Chernozem01_0",
					"Chernozem02_0",
					"Chernozem03_0",
					"Chernozem04_0",
					"Chernozem05_0",
					"Chernozem06_0"
				};
				
				util.EnableItemsToCollected(items);
				
				GameMap.Instance.AddScreenMessage("inv_add:lopata.png, 38, 632");
				util.StrikeoutNote("m41");
				util.AddSmallNote("m42", "chernozem", items);
				util.AvatarHelp("find_chernozem");
			}
		}
	}
}
