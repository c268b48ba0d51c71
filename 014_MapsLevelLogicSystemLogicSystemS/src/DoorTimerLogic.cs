/*
 * Starts the owner's timer as soon as the owner is created; the logic has no other behavior.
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
using Engine.Utils;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class DoorTimerLogic : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public DoorTimerLogic( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// Calls through only while a LogicSystemManager instance exists.
			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Runs the same way after a fresh creation and after a load, because the loaded flag is
		/// ignored.
		/// </summary>
		public void PostCreated( bool loaded )
		{
			Owner.AddTimer();
		}
	}
}
