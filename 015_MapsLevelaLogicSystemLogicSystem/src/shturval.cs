/*
 * A two-click interaction on its HOCollected owner, with Status tracking the step while the owner
 * stays enabled. The first click marks it collected, starts l7a_Mesh02_0 with fromNullToZero and
 * Pinguin1_2 with Move, and plays a sound. The second click disables the owner and starts
 * l7a_Mesh02_0 with Move.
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
	public class shturval : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public shturval( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) Click(); };
		}

		public new HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if( Owner.Enabled )
			{
				// The owner stays enabled after the first click so the Status 1 branch can still
				// be reached.
				if( Owner.Status == 0 )
				{
					Owner.Collected = true;
					util.ObjectSetMoveOnPath( "l7a_Mesh02_0", MoveTypes.fromNullToZero );
					util.ObjectSetMoveOnPath( "Pinguin1_2", MoveTypes.Move );

					Owner.PlaySound( "HO/Sounds/hold_pinguin_bye.ogg" );
					Owner.Status = 1;
				}
				else if( Owner.Status == 1 )
				{
					Owner.Enabled = false;
					util.ObjectSetMoveOnPath( "l7a_Mesh02_0", MoveTypes.Move );
				}
			}
		}
	}
}
