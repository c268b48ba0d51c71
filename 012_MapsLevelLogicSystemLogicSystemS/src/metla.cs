/*
 * Picks up an enabled collectable on click. The owner flies to the inventory and progress
 * advances. It then enables l5klaksa_0, adds metla1.png to the inventory, plays a hint, and
 * strikes note "e4" while adding "e5".
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.UISystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class metla : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public metla( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe on HOCollected events

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}


		//AUTODOCSTART
		public void Click()
		{
			// Only an enabled owner reacts, and nothing here disables it, so each enabled click
			// repeats every step.
			if( Owner.Enabled )
			{
				Owner.FlyToInvertory();
				LevelScriptHelpers.StepProgress();
				LevelScriptHelpers.ObjectEnable( "l5klaksa_0" );
				// metla1.png is the cursor item the klaksa script requires, and that script
				// replaces it with metla2.png.
				GameMap.Instance.AddScreenMessage( "inv_add:metla1.png, 40, 618" );
				LevelScriptHelpers.AvatarHelp( "oil_metla" );
				LevelScriptHelpers.StrikeoutNote( "e4" );
				LevelScriptHelpers.AddSmallBlackNote( "e5", "oil", 1 );
			}
		}
		//AUTODOCEND

	}
}
