/*
 * Ties its HOCollected owner to one penguin. Click, while the owner is enabled, disables and
 * collects it and starts l7a_Illuminator_0 moving. Tick then watches the owner's own move: once
 * MoveTime passes 0.4 while moving and Status is still 0, it hides and collects Pinguin1_6, plays
 * a sound, advances progress and runs the level's penguin check.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.MapSystem;
using GameCommon;
using GameEntities;

using util = Maps_Level__LogicSystem_LogicSystemScripts.util;

namespace Maps_Level_a_LogicSystem_LogicSystemScripts
{
	public class illuminator : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public illuminator( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) Click(); };
			ownerEntity.Tick += delegate( Entity __entity ) { if( LogicSystemManager.Instance != null ) Tick(); };
		}

		public new HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if( Owner.Enabled )
			{
				Owner.Enabled = false;
				Owner.Collected = true;

				util.ObjectSetMoveOnPath( "l7a_Illuminator_0", MoveTypes.Move );
			}
		}

		public void Tick()
		{
			if( Owner.MoveOnPath == MoveTypes.Move && Owner.MoveTime > 0.4 && Owner.Status == 0 )
			{
				// Status is set to 1 first so later ticks fail the Status == 0 test and the
				// penguin is removed only once.
				Owner.Status = 1;
				util.ObjectHide( "Pinguin1_6" );
				util.ObjectCollected( "Pinguin1_6" );
				Owner.PlaySound( "HO/Sounds/hold_pinguin_bye.ogg" );
				util.StepProgress();
				util.Level7aTestPinguins();
			}
		}
	}
}
