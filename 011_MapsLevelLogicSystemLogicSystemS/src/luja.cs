/*
 * On click, accepts only the leika1.png cursor item. It swaps that item for leika2.png through
 * screen messages, steps progress, disables the owner, enables badtree_0, strikes note m44 and
 * shows a hint. Any other cursor only says the luja_error line.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class luja : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public luja( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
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
			if( GameEntities.GameMap.Instance.IsCursor( "leika1.png" ) )
			{
				util.StepProgress(  );
				Owner.Enabled = false;
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:leika1.png" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:leika2.png, 41, 640" );
				util.ObjectEnable( "badtree_0" );
				util.StrikeoutNote( "m44" );
				util.AvatarHelp( "leika_tree" );
			}
			else
			{
				util.Say( "luja_error" );
			}
		}
	}
}
