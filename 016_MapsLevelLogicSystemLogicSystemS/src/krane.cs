/*
 * Handles clicks on an HOCrane: when the crane is Enabled, opens the Kran window and runs "Skip
 * kran" through util.Exec; a disabled crane ignores clicks.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class krane : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCrane __ownerEntity;
		public krane( GameEntities.HOCrane ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click(); };
		}
		public GameEntities.HOCrane Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if ( Owner.Enabled )
			{
				GameEntities.GameMap.Instance.ShowWindow( "Kran" );
				util.Exec( "Skip kran" );
			}
		}
	}
}
