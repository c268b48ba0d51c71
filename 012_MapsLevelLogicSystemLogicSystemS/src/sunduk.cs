/*
 * When clicked with the key.png cursor, which Key adds to the inventory, this logic disables its
 * owner and hides the Verh mesh of l5Sunduk-niz02_0. It then makes l5Sunduk-verh02_0 visible and
 * starts it along its path, removes key.png from the inventory and strikes out note c9, the note
 * Key adds when taking the key.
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
	public class sunduk: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="sunduk"/> class.
		/// </summary>
		public sunduk(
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
			if (GameMap.Instance.IsCursor("key.png"))
    		{
        		Owner.Enabled = false;
        		LevelScriptHelpers.ObjectHideMesh("l5Sunduk-niz02_0", "Verh");
        		// Found by name; if it is missing or not an HOCollected, only its move is skipped,
        		// and the inventory, note and progress steps still run.
        		HOCollected __obj = Entities.Instance.GetByName("l5Sunduk-verh02_0") as HOCollected;
        		if (__obj != null)
        		{
            		__obj.MoveOnPath = MoveTypes.PATH;
            		__obj.AddTimer();
            		__obj.Visible = true;
        		}
        		GameMap.Instance.AddScreenMessage("inv_remove:key.png");
				LevelScriptHelpers.AvatarHelp("take_sk_book");
				LevelScriptHelpers.StrikeoutNote("c9");
				LevelScriptHelpers.StepProgress();
        		return;
    		}
    		LevelScriptHelpers.Say("need_key");
		}
	}
}
