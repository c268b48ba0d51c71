/*
 * Show adds a timer on the owner and plays its Show animation. When the owner's AnimFinished event
 * fires, the Magic particles on badtree_0 are hidden, Question_Tree is shown and the timer is
 * removed.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class vetki : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public vetki( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
		
			ownerEntity.AnimFinished += delegate ( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					AnimFinished(  );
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
		
		public void Show(  )
		{
			Owner.AddTimer(  );
			Owner.SetAnimation( "Show", false );
		}
		
		public void AnimFinished(  )
		{
			util.ObjectHideParticles( "badtree_0", "Magic" );
			util.ObjectShow( "Question_Tree" );
			Owner.RemoveTimer(  );
		}
	}
}
