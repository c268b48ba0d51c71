/*
 * On a click while the owner is enabled, flies it to the inventory, takes a progress step, adds
 * kosmo-book.png to the inventory, shows the read_sk_book hint and strikes out note c7. sundukUp's
 * TrackFinished enables l5kosmo_0.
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
	public class kosmo: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="kosmo"/> class.
		/// </summary>
		public kosmo(
			HOCollected ownerEntity
			)
			:
			base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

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

		public void Click(  
		)
		{
			// Clicks on a disabled owner do nothing, and this handler sets neither Enabled nor
			// Status.
			if (Owner.Enabled)
			{
    			Owner.FlyToInvertory();
    			LevelScriptHelpers.StepProgress();
    			GameMap.Instance.AddScreenMessage("inv_add:kosmo-book.png, 13, 647,kosmo");
				LevelScriptHelpers.AvatarHelp("read_sk_book");
				LevelScriptHelpers.StrikeoutNote("c7");
    		}
    	}
	}
}
