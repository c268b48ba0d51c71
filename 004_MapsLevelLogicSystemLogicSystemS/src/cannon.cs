/*
 * Clicking an enabled cannon posts a CannonWindow message suffixed with the owner's name, so the
 * receiver can tell which cannon was clicked; clicks on a disabled cannon do nothing.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class cannon : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public cannon( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate ( GameEntities.Dynamic  __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
		}
		
		public new GameEntities.HOCollected Owner
		{
			get{ return __ownerEntity; }
		}
		
		public void Click()
		{
			if (Owner.Enabled == true)
			{
				GameEntities.GameMap.Instance.AddScreenMessage("CannonWindow:" + Owner.Name);
			}
		}
	}
}
