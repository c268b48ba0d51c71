/*
 * When the owner is clicked while the cursor is balalaika-free and holds bulki.png, that item is
 * removed from the inventory. The owner is then disabled, "Deer" is enabled and "Question_Deer"
 * shown, "speak_deer" help plays, note "с70" is struck out and progress steps. Any other click
 * only plays the "give_bulki" line. The Click subscription ignores clicks while
 * LogicSystemManager.Instance is null.
 */
using Engine.MathEx;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using GameEntities;


namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class bear : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public bear(HOCollected ownerEntity)
			: base(ownerEntity)
		{

			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				//LogicSystemManager.Instance == null when game turned off
				if (LogicSystemManager.Instance == null)
					return;

				Click();
			};
		}


		public void Click()
		{

			if (GameMap.Instance.IsCursor("bulki.png"))
			{
				GameMap.Instance.AddScreenMessage("inv_remove:bulki.png");

				// Click itself does not test Enabled, so disabling the owner here is the only
				// state the handover leaves on this object.
				Owner.Enabled = false;
				util.ObjectEnable("Deer");
				util.ObjectShow("Question_Deer");
				util.AvatarHelp("speak_deer");
				util.StrikeoutNote("с70");

				util.StepProgress();
		}
			else
			{
				util.Say("give_bulki");
			}
			return ;

		}
		#endregion
	}
}
