/*
 * A click issues the DinamitPuzzle command with DinamitPuzzle.gui. It has no Status or Enabled
 * check, so every click sends it, just like the portal at Status 0.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class dynamit : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public dynamit( GameEntities.HOCollected ownerEntity )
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
			util.Exec( @"DinamitPuzzle DinamitPuzzle.gui" );
		}
	}
}
