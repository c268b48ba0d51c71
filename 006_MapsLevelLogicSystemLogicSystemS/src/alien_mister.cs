/*
 * Plays two lines of dialogue with the alien. At Status 0 a click says the first line, and at
 * Status 1 it says the second. Each time it raises Status, hides Question_Alien1 and disables the
 * owner. Status 2 or any other value makes a click do nothing.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class alien_mister : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public alien_mister( GameEntities.HOCollected ownerEntity )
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
				util.Say( "alien6a_me" );
				Owner.Status = 1;
				util.ObjectHide( @"Question_Alien1" );
				Owner.Enabled = false;
			}
			else if( Owner.Status == 1 )
			{
				util.Say( "alien7a_me" );
				Owner.Status = 2;
				util.ObjectHide( @"Question_Alien1" );
				Owner.Enabled = false;
			}
		}
	}
}
