/*
 * Uses the collected lamps on the android. At Status 0 with the lamps.png cursor, a click hides
 * the question marker, starts LampPuzzle and resets the inventory cursor. With any other cursor it
 * says error_android. Any other Status ignores clicks.
 */
using GameEntities;


namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class android2 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public android2( GameEntities.HOCollected ownerEntity )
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
			if( Owner.Status == 0 )
			{
				if( GameEntities.GameMap.Instance.IsCursor( @"lamps.png" ) )
				{
					util.ObjectHide( @"Question_l12_Android-2_0" );
					util.Exec( @"LampPuzzle" );
					GameEntities.GameMap.Instance.AddScreenMessage( @"inv_reset" );
				}
				else
				{
					util.Say( "error_android" );
				}
			}
		}
	}
}
