/*
 * Runs a one-time scripted event when the owner raises DoAction. With Status 1 it moves to Status
 * 2 and starts cycled path movement and a timer on both the owner and the l5Neft_0 entity. It then
 * disables related objects, hides the Shine particles, advances progress and executes a skip
 * command.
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
	public class globus : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public globus( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe on HOCollected events

			ownerEntity.DoAction += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					DoAction();
			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}


		//AUTODOCSTART
		public void DoAction()
		{
			// Status is set to 2 right away, so any later DoAction falls through without repeating
			// the sequence.
			if( Owner.Status == 1 )
			{
				//анимация вращения глобуса
				Owner.Status = 2;
				Owner.MoveOnPath = MoveTypes.Cycled;
				Owner.AddTimer();

				HOCollected neft = Entities.Instance.GetByName( "l5Neft_0" ) as HOCollected;
				// The entity is looked up by name. If no HOCollected with that name exists, its
				// movement and sound are skipped, but the disabling steps below still run.
				if( neft != null )
				{
					neft.MoveOnPath = MoveTypes.Cycled;
					neft.AddTimer();
					neft.PlaySound( @"HO/Sounds/library_book_drop.ogg", 2.666667f );
				}
				LevelScriptHelpers.ObjectDisable( "smallCannon" );
				LevelScriptHelpers.ObjectDisable( "l5Globus2_0" );
				LevelScriptHelpers.AvatarHelp( "take_neft_book" );
				LevelScriptHelpers.ObjectDisable( "l5Neft_0" );
				LevelScriptHelpers.ObjectHideParticles( "l5Neft_0", "Shine" );
				LevelScriptHelpers.StepProgress();
				LevelScriptHelpers.Exec( "Skip hide" );
			}
		}
		//AUTODOCEND

	}

}
