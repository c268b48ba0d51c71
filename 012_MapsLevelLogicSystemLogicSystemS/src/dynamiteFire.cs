/*
 * Turns the end of the owner's path move into an explosion step. The owner is hidden,
 * l5dynamiteExplose_0 is shown, l5Dinamit_0 is hidden, Cat_0 is sent along its own path with the
 * hit sound, and smallCannon and Cat_0 are disabled.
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
	public class dynamiteFire: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="dynamiteFire"/> class.
		/// </summary>
		public dynamiteFire(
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

		public void TrackFinished(  
		)
		{
			Owner.Visible = false;
			LevelScriptHelpers.ObjectShow("l5dynamiteExplose_0");
    		Owner.PlaySound("HO/Sounds/main_explose.ogg");
			LevelScriptHelpers.ObjectHide("l5Dinamit_0");
    		// Cat_0 is found by name; if it is missing or not an HOCollected, only its move is
    		// skipped, and the hint, progress step and disabling still run.
    		HOCollected __kot = Entities.Instance.GetByName("Cat_0") as HOCollected;
    		if (__kot != null)
    		{
        		__kot.MoveOnPath = MoveTypes.PATH;
        		__kot.AddTimer();
      			__kot.PlaySound("HO/Sounds/library_cat_hit.ogg");
    		}
    		LevelScriptHelpers.AvatarHelp("take_o2_book");
    		LevelScriptHelpers.StepProgress();
			LevelScriptHelpers.ObjectDisable("smallCannon");
			LevelScriptHelpers.ObjectDisable("Cat_0");
		}
	}
}
