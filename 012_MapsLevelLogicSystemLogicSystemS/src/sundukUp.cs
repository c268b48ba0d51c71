using GameCommon;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Logic class fot EntityObject
	/// </summary>
	public class sundukUp: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="sundukUp"/> class.
		/// </summary>
		public sundukUp(
			HOCollected ownerEntity
			)
			:
			base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.TrackFinished += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				TrackFinished(  );
			};
		}

		public HOCollected Owner
		{
			get{ return __ownerEntity; }
		}

		/// <summary>
		/// The book inside becomes clickable only when the lid has finished its opening path.
		/// </summary>
		public void TrackFinished(  
		)
		{
			LevelScriptHelpers.ObjectEnable("l5kosmo_0");
		}
	}
}
