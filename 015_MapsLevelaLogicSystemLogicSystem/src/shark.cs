/*
 * Moves a penguin from l7a_Kacheli_0 onto the shark owner partway along the shark's path, then
 * counts the shark as done. Tick waits for MoveTime above 1.3334 with Status 0 and sets Status 1
 * so this runs once. It stops the kacheli animation and creates a Pinguin1 at the global transform
 * of kacheli's "Pinguin" attachment. It then detaches that attachment and attaches the new entity
 * to the owner. TrackFinished collects the owner, advances progress and runs the penguin check.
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
	public class shark : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public shark( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Tick += delegate( Entity __entity ) { if( LogicSystemManager.Instance != null ) Tick(); };
			ownerEntity.TrackFinished += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) TrackFinished(); };
		}

		public new HOCollected Owner { get { return __ownerEntity; } }

		public void Tick()
		{
			if( Owner.MoveTime > 1.3334d && Owner.Status == 0 )
			{
				Owner.Status = 1;

				HOCollected kacheli = Entities.Instance.GetByName( "l7a_Kacheli_0" ) as HOCollected;
				if( kacheli != null )
				{
					kacheli.SetAnimation( "None" );

					MapObjectAttachedMapObject p = kacheli.GetAttachedObjectByAlias( "Pinguin" ) as MapObjectAttachedMapObject;
					HOCollected pinguin = Entities.Instance.Create( "Pinguin1",
						Map.Instance ) as HOCollected;
					// If the attachment or the created entity is missing, nothing is moved. Status
					// is already 1, so this is not retried.
					if( p != null && pinguin != null )
					{
						pinguin.PostCreate();
						pinguin.Visible = true;
						Vec3 pos; Quat rot; Vec3 scl;
						p.GetGlobalTransform( out pos, out rot, out scl );
						pinguin.Position = pos;
						pinguin.Rotation = rot;

						kacheli.Detach( p );
						Owner.AttachAuto( pinguin );
					}
				}
			}
		}

		public void TrackFinished()
		{
			Owner.Collected = true;
			util.StepProgress();
			util.Level7aTestPinguins();
		}
	}
}
