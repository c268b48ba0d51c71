/*
 * When an HOCollected enters the region, its physics model is destroyed and its Status is set to
 * 2, the value CatapultBoxLogic.Tick reads to shrink the box away. Any other map object is
 * ignored.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.Renderer;
using Engine.FileSystem;
using GameCommon;
using GameEntities;
using Engine.UISystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class region : LogicEntityObject
	{
		private Region __ownerEntity;
		
		public region( Region ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.ObjectIn += delegate( Entity __entity, MapObject obj )
			{
				if( LogicSystemManager.Instance != null )
					ObjectIn( obj );
			};

		}

		public new Region Owner
		{
			get { return __ownerEntity; }
		}

		public void ObjectIn(MapObject obj)
        {
			HOCollected item = obj as HOCollected;
			if(item != null)
            {
				item.DestroyPhysicsModel();
				item.Status = 2;
				// Attachments switch to the owner's scale so they shrink along with it.
				foreach (MapObjectAttachedObject attached in item.AttachedObjects)
					attached.UseOwnerScale = true;
			}
		}
	}
}
