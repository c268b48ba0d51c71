/*
 * Gates the Vesi window behind the six-part set. The first click at Status 0 enables the six set
 * entities, plays need_giras, adds their note, sets Status 1 and disables this entity. Later
 * clicks at Status 1 open the window and strike out note c97 only while the cursor is giri.png,
 * which Gears adds to the inventory once the set is complete; any other cursor plays
 * error_open_seif.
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
	public class Safe: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="Safe"/> class.
		/// </summary>
		public Safe(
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
			if (Owner.Status == 0)
        	{
				// The same six names that Gears checks for completion.
				string[] arrObjects = {
			                         "l5Gira01_0",
                                     "l5Gira02_0",
                                     "l5Gira03_0",
                                     "l5Gira04_0",
                                     "l5Gira05_0",
                                     "l5Gira06_0"
                                     };
				LevelScriptHelpers.ObjectsEnable(arrObjects);
    			LevelScriptHelpers.Say("need_giras");
        		LevelScriptHelpers.AvatarHelp("find_gira");

				Owner.Status = 1;
    	    	Owner.Enabled = false;
				LevelScriptHelpers.AddSmallNote("c98", "gira", arrObjects);
        		return;
        	}
        	if (Owner.Status == 1)
        	{
        		// Status stays 1, so the window opens again on every matching click.
        		if (GameMap.Instance.IsCursor("giri.png"))
        		{
		            GameMap.Instance.AddScreenMessage("inv_reset");
					GameMap.Instance.ShowWindow("Vesi");
					LevelScriptHelpers.StrikeoutNote("c97");
					return;
				}
				LevelScriptHelpers.Say("error_open_seif");
			}
		}
	}
}
