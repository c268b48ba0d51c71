/*
 * On a click while the owner is enabled, flies it to the inventory, takes a progress step, adds
 * kislorod.png to the inventory, shows the read_o2_book hint and strikes out note c91.
 * podsvechnik's afterMult enables l5kislorod_0.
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
	public class kislorod: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="kislorod"/> class.
		/// </summary>
		public kislorod(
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
			// A disabled owner ignores the click; nothing here changes Enabled or Status.
			if (Owner.Enabled)
			{
     			Owner.FlyToInvertory();
    			LevelScriptHelpers.StepProgress();
    			GameMap.Instance.AddScreenMessage("inv_add:kislorod.png, 25, 644,oxygene");
				LevelScriptHelpers.AvatarHelp("read_o2_book");
				LevelScriptHelpers.StrikeoutNote("c91");
			}
    	}
	}
}
