/*
 * Turns a click on its HOCollected owner into a one-time event. The constructor subscribes to the
 * entity's Click. While the owner is still enabled, Click disables it, marks it collected and
 * starts l7a_Box3_0, l7a_Palka_0 and Pinguin1_5 moving along their paths.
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
	public class CrateLogic : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public CrateLogic( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// Clicks are forwarded only while a LogicSystemManager instance exists; otherwise they
			// are dropped.
			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) Click(); };
		}

		public new HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if( Owner.Enabled )
			{
				// Once Enabled is false, later clicks fail the check above, so the three path
				// moves start only once.
				Owner.Enabled = false;
				Owner.Collected = true;

				util.ObjectSetMoveOnPath( "l7a_Box3_0", MoveTypes.Move );
				util.ObjectSetMoveOnPath( "l7a_Palka_0", MoveTypes.Move );
				util.ObjectSetMoveOnPath( "Pinguin1_5", MoveTypes.Move );
			}
		}
	}
}
