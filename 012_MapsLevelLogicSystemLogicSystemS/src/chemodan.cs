/*
 * Opens the Chemodan window on every click, with no Status or Enabled check, and re-enables the
 * owner when its path move ends.
 */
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
	public class chemodan: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="chemodan"/> class.
		/// </summary>
		public chemodan(
			HOCollected ownerEntity
			)
			:
			base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			// Both handlers return early while LogicSystemManager.Instance is null.
			ownerEntity.TrackFinished += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				TrackFinished(  );
			};

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				Click(  );
			};
		}

		public HOCollected Owner
		{
			get{ return __ownerEntity; }
		}

		public void TrackFinished(  
		)
		{
		    // Enabled is the only state changed here; Click shows the window whatever its value.
		    Owner.Enabled = true;
		}

		public void Click(  
		)
		{
			GameMap.Instance.ShowWindow("Chemodan");
		}
	}
}
