/*
 * On the owner's DoAction event, counts how many of the four named Fakel entities still have
 * Status 0 and updates the notes. While any remain, it shows black note q11 with the count; once
 * none remain, it strikes and removes the q notes and adds note r1.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class fakel : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public fakel( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
		
			ownerEntity.DoAction += delegate ( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					DoAction(  );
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
		
		public void DoAction(  )
		{
			// Only an owner whose Status is neither 0 nor 2, e.g. 1, goes on to recount.
			if( Owner.Status == 2 )
			{
				return;
			}
			if( Owner.Status == 0 )
			{
				return;
			}
			string[] fakels = new string[] { "Fakel01_0", "Fakel02_0", "Fakel03_0", "Fakel04_0" };
			int count = 0;
			foreach( string name in fakels )
			{
				GameEntities.HOCollected fakel = Engine.EntitySystem.Entities.Instance.GetByName( name ) as GameEntities.HOCollected;
				// Names that don't resolve to an HOCollected add nothing to count.
				if( fakel != null )
				{
					if( fakel.Status == 0 )
						count++;
				}
			}
			if( count > 0 )
			{
				util.AddSmallBlackNote( "q11" , "Fakel" , count );
			}
			else
			{
				util.StrikeoutNotes( "q" );
				util.RemoveNotes( "q" );
				util.AddSmallNote( "r1" , "Rain" );
			}
		}
	}
}
