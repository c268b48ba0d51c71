/*
 * Handles clicks on its HOCollected owner while its Status is 0. It sends the owner to the
 * inventory, advances progress, posts the nojnici.png inventory message that verevka's cursor
 * check relies on, and enables l7a_BalkaL1_0.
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
	public class ScissorsLogic : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public ScissorsLogic( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) Click(); };
		}

		public new HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			// There is no Enabled test or Enabled = false here, and this class never sets Status.
			// Whether a repeat click acts again depends on FlyToInvertory.
			if( Owner.Status == 0 )
			{
				Owner.FlyToInvertory();
				util.StepProgress();
				GameMap.Instance.AddScreenMessage( "inv_add:nojnici.png, 12, 673" );

				util.ObjectEnable( "l7a_BalkaL1_0" );
			}
		}
	}
}
