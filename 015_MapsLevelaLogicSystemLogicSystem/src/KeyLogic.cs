/*
 * Handles clicks on its HOCollected owner, acting only while the owner is enabled and its Status
 * is 0. It sends the owner to the inventory, advances progress and posts an inventory screen
 * message. It then enables l7a_pogreb_0, which MapLogic also lists among the items to collect
 * after the capitan1a dialog.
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
	public class KeyLogic : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public KeyLogic( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) Click(); };
		}

		public new HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if( Owner.Enabled && Owner.Status == 0 )
			{
				// Disabling first means a second click fails the Enabled test, so the key is added
				// only once.
				Owner.Enabled = false;
				Owner.FlyToInvertory();
				util.StepProgress();
				GameMap.Instance.AddScreenMessage( "inv_add:key.png, 92, 699" );
				util.ObjectEnable( "l7a_pogreb_0" );
			}
		}
	}
}
