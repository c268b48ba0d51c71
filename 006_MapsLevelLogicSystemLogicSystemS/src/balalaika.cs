/*
 * A click picks up the balalaika with no Enabled or Status check. It flies to the inventory,
 * advances progress, adds balalaika.png and strikes out note f5. The portal accepts that icon as
 * the cursor for BalalaikaPuzzle.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class balalaika : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public balalaika( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += new HOCollected.ClickDelegate( delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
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

		public void Click(  )
		{
			Owner.FlyToInvertory(  );
			util.StepProgress(  );
			GameEntities.GameMap.Instance.AddScreenMessage( @"inv_add:balalaika.png, 26, 646" );
			util.StrikeoutNote( @"f5" );
		}
	}
}
