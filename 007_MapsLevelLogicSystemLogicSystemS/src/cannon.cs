/*
 * Opens the cannon screen when the collectible is clicked. The first click disables the object and
 * posts two screen messages: one carrying this object's name with CannonWindow, and one switching
 * to the camera named CameraCannon.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using Engine.Renderer;
using Engine.FileSystem;

using GameCommon;

using GameEntities;
using GameCommon.UISystem;
using Engine.SoundSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public class cannon : LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		////////////////////////////////////////////////////////////////////////////////////////////////////

		public cannon( GameEntities.HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate ( Dynamic __entity ) { if( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click(); };
		}

		public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
            // Clearing Enabled first makes later clicks fall through this check, so the messages
            // are posted once until something enables the object again.
            if (Owner.Enabled)
            {
                Owner.Enabled = false;

                GameMap.Instance.AddScreenMessage("CannonWindow:" + Owner.Name);
                GameMap.Instance.AddScreenMessage("setCamera:CameraCannon");
            }
		}
	}
}
