/*
 * Opens the Mozg window on every click while a logic system manager exists, with no status check.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class mozg2 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public mozg2( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
		
			ownerEntity.Click += delegate ( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click(  );
				}
		
			};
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
			GameEntities.GameMap.Instance.ShowWindow( "Mozg" );
		}
	}
}
