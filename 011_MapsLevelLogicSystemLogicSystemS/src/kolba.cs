/*
 * Collects one of seven named Kolba objects on click when its Status is 0, disabling it, stepping
 * progress and refreshing notes t1 and t9. Once the util check reports all seven collected, a
 * screen message adds kolbachki.png, the s notes are struck, the t notes are removed and a hint is
 * shown.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class kolba : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public kolba( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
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
			string[] objects = new string[] { "Kolba01_0", "Kolba02_0", "Kolba03_0", "Kolba04_0", "Kolba05_0", "Kolba06_0", "Kolba07_0" };
			// Empty, so every listed object must be collected.
			string[] exceptions = new string[] { };
		
			if( Owner.Status == 0 )
			{
				Owner.ObjectCollected(  );
				Owner.Enabled = false;
				util.StepProgress(  );
				util.AddSmallNote( "t1", "kolba", objects );
				util.AddSmallNote( "t9", "\n" );
		
				if( util.IsAllItemsCollected( objects , exceptions ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:kolbachki.png, 27, 631,kolba" );
					util.StrikeoutNotes( "s" );
					util.RemoveNotes( "t" );
					util.AvatarHelp( "place_kolba" );
				}
			}
		}
	}
}
