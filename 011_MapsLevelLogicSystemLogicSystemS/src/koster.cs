/*
 * On click, looks up the entity named Level4 and, if it is a Map, calls multfilm on its logic
 * object cast to map. The owner is disabled whether or not Level4 was found.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class koster : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public koster( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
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
			Engine.MapSystem.Map mapObject = Engine.EntitySystem.Entities.Instance.GetByName( "Level4" ) as Engine.MapSystem.Map;
			if( mapObject != null )
			{
				( mapObject.LogicObject as map ).multfilm(  );
			}
			Owner.Enabled = false;
		}
	}
}
