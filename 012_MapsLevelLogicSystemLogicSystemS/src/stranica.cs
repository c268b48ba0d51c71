/*
 * Collects one of twelve pages per click and updates the page note, then checks whether the set is
 * complete; on completion it adds stranichki.png to the inventory and shows the read_yellow_book
 * hint. GameMap.Instance.EasyMode selects the helper variants: the easy branch uses
 * AddSmallNoteEasyMode and IsAllItemsCollectedEasyMode and, on completion, first calls
 * CollectRestObjects on the whole list.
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
	public class stranica: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="stranica"/> class.
		/// </summary> 
		public stranica(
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
			// The twelve page entity names, passed to the note, the completion check and
			// CollectRestObjects, so all three see the same set.
			string[] arrInvCollect = {
                                         "l5Stranica-01_0",
                                         "l5Stranica-02_0",
                                         "l5Stranica-03_0",
                                         "l5Stranica-04_0",
                                         "l5Stranica-05_0",
                                         "l5Stranica-06_0",
                                         "l5Stranica-07_0",
                                         "l5Stranica-08_0",
                                         "l5Stranica-09_0",
                                         "l5Stranica-10_0",
                                         "l5Stranica-11_0",
                                         "l5Stranica-12_0"
                                     };
			string[] arrExclude = {""};
			// The easy branch collects on any click; it has no Enabled check.
			if(GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected(  );
                LevelScriptHelpers.StepProgress();
                LevelScriptHelpers.AddSmallNoteEasyMode("c96", "stranica", arrInvCollect);
				// The completion check runs after every collection, so this branch runs on the
				// click that the helper judges completes the set.
				if(LevelScriptHelpers.IsAllItemsCollectedEasyMode(arrInvCollect, arrExclude))
				{
        			LevelScriptHelpers.CollectRestObjects(arrInvCollect, true);
        			GameMap.Instance.AddScreenMessage("inv_add:stranichki.png, 23, 679,stranichki");
        			LevelScriptHelpers.AvatarHelp("read_yellow_book");
				}
			}
			else
			{
				// In normal mode a disabled page ignores the click, and completion skips
				// CollectRestObjects.
				if(Owner.Enabled)
				{
    				Owner.ObjectCollected(  );
                    LevelScriptHelpers.StepProgress();
                    LevelScriptHelpers.AddSmallNote("c96", "stranica", arrInvCollect);
                    if(LevelScriptHelpers.IsAllItemsCollected(arrInvCollect, arrExclude))
                    {
                        GameMap.Instance.AddScreenMessage("inv_add:stranichki.png, 23, 679,stranichki");
                        LevelScriptHelpers.AvatarHelp("read_yellow_book");
                    }
				}
			}
		}
	}
}
