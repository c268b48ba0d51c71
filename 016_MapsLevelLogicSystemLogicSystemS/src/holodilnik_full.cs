/*
 * Handles clicks on an HOCollected. While its Status is 0, a click with the pryjina2.png cursor
 * posts inv_reset and opens the HolodilnikPuzzle window, and any other cursor makes util.Say play
 * holodilnik_error.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class holodilnik_full : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public holodilnik_full( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click(); };
		}
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// Any other Status value ignores the click.
			if ( Owner.Status == 0 )
			{
				if ( GameEntities.GameMap.Instance.IsCursor( "pryjina2.png" ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_reset" );
					GameEntities.GameMap.Instance.ShowWindow( "HolodilnikPuzzle" );
				}
				else
					util.Say( "holodilnik_error" );
			}
		}
	}
}
