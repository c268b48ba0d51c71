/*
 * Runs one clickable level object through a numbered Status sequence, where each click's effect
 * depends on the current Status and on what is held on the cursor. The owner's Click and
 * PostCreated events are forwarded here only while a LogicSystemManager instance exists. Status 2
 * is set from outside, in map.DialogClosed, and each accepted step either disables the object or
 * moves it to the next Status.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class dragon01 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		//constructor
		public dragon01( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe to events
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					Click();
				}
			};
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					//redirect to LogicSystem script instance
					PostCreated( loaded );
				}
			};
		}

		public new GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click()
		{

			// Statuses 0, 2, 3 and 4 each accept one action, and any other value (1, 5 or above)
			// makes the click do nothing. Statuses 0, 2 and 4 disable the object on success, but
			// status 3 leaves it enabled, so the next click is checked at status 4 straight away.
			if (Owner.Enabled) {
				if (Owner.Status == 0) {
					util.Say ("dragon01a_me");
					Owner.Status = 1;
					Owner.Enabled = false;
					util.VisibleQuestionMark (Owner.Name, false);
				} else if (Owner.Status == 2) {
					// With the wrong cursor there is only an error line and Status stays at 2, so
					// the player can try again.
					if (GameEntities.GameMap.Instance.IsCursor ("Fish.png")) {
						util.SayNPC ("dragon-red", "dragon01c");
						GameEntities.GameMap.Instance.AddScreenMessage ("inv_remove:Fish.png");
						Owner.Status = 3;
						Owner.Enabled = false;
						util.VisibleQuestionMark (Owner.Name, false);
					} else {
						util.SayNPC ("dragon-red", "dragon_error");
					}
				} else if (Owner.Status == 3) {
					if (GameEntities.GameMap.Instance.IsCursor ("Cherepki.png")) {
						GameEntities.GameMap.Instance.AddScreenMessage ("inv_remove:Cherepki.png");
						util.SayNPC ("dragon-red", "dragon01d");
						Owner.Status = 4;
						util.VisibleQuestionMark (Owner.Name, false);
					} else {
						util.SayNPC ("dragon-red", "dragon_error2");
					}
				} else if (Owner.Status == 4) {
					// This step advances only once the object "l6_vulkan_0" reports status 1 or
					// more.
					if (util.ObjectGetStatus ("l6_vulkan_0") >= 1) {
						util.SayNPC ("dragon-red", "dragon01e01");
						util.AvatarHelp ("speak_egg");
						Owner.Status = 5;
						Owner.Enabled = false;
						util.VisibleQuestionMark (Owner.Name, false);
					} else {
						util.SayNPC ("dragon-red", "dragon_error3");
					}
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			// In World serialization mode the global help counter is raised to at least this
			// object's HelpIndex. That way the later ++util.GlobalHelpIndex calls in
			// map.DialogClosed hand out numbers above every index already assigned.
			if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World)
			{
				if (util.GlobalHelpIndex < Owner.HelpIndex)
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
		}
	}
}
