/*
 * A click on the small stone sets its path movement to a straight line, adds a timer and disables
 * it so it takes no more clicks. It then enables l12_Key_0, the key that KeyItem picks up.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class stone_small : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public stone_small( GameEntities.HOCollected ownerEntity )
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
			Owner.MoveOnPath = GameEntities.MoveTypes.straight_line;
			Owner.AddTimer(  );
			Owner.Enabled = false;
			util.ObjectEnable( @"l12_Key_0" );
		}

	}
}
