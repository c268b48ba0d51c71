/*
 * A click on its enabled HOCollected owner succeeds only while the cursor is nojnici.png, the item
 * ScissorsLogic adds to the inventory. On success the owner is disabled and collected, l7a_Box4_0
 * and Pinguin1_1 start moving, a sound plays and nojnici.png leaves the inventory. With any other
 * cursor the owner stays enabled and util.Say shows error_verevka, so the click can be retried.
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
	public class verevka : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public verevka( HOCollected ownerEntity )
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
				if( GameMap.Instance.IsCursor( "nojnici.png" ) )
				{
					Owner.Enabled = false;
					Owner.Collected = true;

					util.ObjectSetMoveOnPath( "l7a_Box4_0", MoveTypes.Move );
					util.ObjectSetMoveOnPath( "Pinguin1_1", MoveTypes.Move );

					Owner.PlaySound( "HO/Sounds/hold_pinguin_bye.ogg" );
					GameMap.Instance.AddScreenMessage( "inv_remove:nojnici.png" );
				}
				else
					util.Say( "error_verevka" );
			}
		}
	}
}
