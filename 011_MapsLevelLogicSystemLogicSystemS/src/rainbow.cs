/*
 * On click, accepts only the pila.png cursor item. It swaps that item for radyga.png through
 * screen messages, disables the owner, enables Vedma_sc_0, shows Question_Vedma, strikes note v3,
 * steps progress and shows a hint. Any other cursor only says the raduga_error line.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class rainbow : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public rainbow( GameEntities.HOCollected ownerEntity ) : base( ownerEntity )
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
			if( GameEntities.GameMap.Instance.IsCursor( "pila.png" ) )
			{
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:pila.png" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:radyga.png, 32, 628" );
				Owner.Enabled = false;
				util.ObjectEnable( "Vedma_sc_0" );
				util.ObjectShow( "Question_Vedma" );
				util.StrikeoutNote( "v3" );
				util.StepProgress(  );
				util.AvatarHelp( "give_raduga" );
			}
			else
			{
				util.Say( "raduga_error" );
			}
		}
	}
}
