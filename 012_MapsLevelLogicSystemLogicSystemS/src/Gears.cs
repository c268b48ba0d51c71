/*
 * Collects one entity of a six-part set per click and updates the set's note. After every
 * collection it asks the helper whether the whole set is collected; once it is, it adds giri.png
 * to the inventory, shows the open_safe hint and enables l5seif1_0.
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
	public class Gears: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="Gears"/> class.
		/// </summary>
		public Gears(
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
		// The six set members, which feed both the note and the completion check; Safe enables the
		// same six names, so the two lists must stay in step.
		string[] arrInvCollect = {
                                         "l5Gira01_0",
                                         "l5Gira02_0",
                                         "l5Gira03_0",
                                         "l5Gira04_0",
                                         "l5Gira05_0",
                                         "l5Gira06_0"
                                     };
			string[] arrExclude = {""};
			// A disabled entity ignores the click.
			if (Owner.Enabled)
			{
    			Owner.ObjectCollected();
        		LevelScriptHelpers.StepProgress();
        		LevelScriptHelpers.AddSmallNote("c98", "gira", arrInvCollect);
				if (LevelScriptHelpers.IsAllItemsCollected(arrInvCollect, arrExclude))
        		{
        			GameMap.Instance.AddScreenMessage("inv_add:giri.png, 24, 620");
        			LevelScriptHelpers.AvatarHelp("open_safe");
        			LevelScriptHelpers.ObjectEnable("l5seif1_0");
        		}
    		}
		}
	}
}
