/*
 * A click picks up the trumpet with no Enabled or Status check. It flies to the inventory,
 * advances progress, adds tryba2.png and strikes out note f3. The portal accepts that icon as the
 * cursor for TrubaPuzzle.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class truba : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public truba( GameEntities.HOCollected ownerEntity )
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
			GameEntities.GameMap.Instance.AddScreenMessage( @"inv_add:tryba2.png, 40, 620" );
			util.StrikeoutNote( @"f3" );
		}
	}
}
