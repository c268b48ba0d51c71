/*
 * Runs a two-stage conversation on a clickable object. Each click, while the logic system is
 * running, plays the line for the owner's current Status and advances Status by one. It then hides
 * the object named "Question_King" and disables the owner. The Status value stored on the owner is
 * the only state kept between clicks.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using GameEntities;
using Engine.Renderer;
using GameCommon;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines logic script for the <see cref="king"/> map object.
	/// </summary>
	public class king : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public HOCollected Owner { get { return __ownerEntity; } }

		/// <summary>
		/// Initializes the <see cref="king"/> script.
		/// </summary>
		/// <param name="ownerEntity">Owner entity.</param>
		public king( HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe to Dynamic events
			ownerEntity.Click += delegate( Dynamic __entity )
			{
            if (LogicSystemManager.Instance != null)
                Click();
			};
		}

		public void Click()
		{
            // Status 0 and 1 each play their own line; any other Status makes the click do
            // nothing.
            if (Owner.Status == 0)
            {
                util.Say("king1a_me");
                Owner.Status = 1;
                util.ObjectHide("Question_King");
                Owner.Enabled = false;
                return;
            }

            if (Owner.Status == 1)
            {
                util.Say("king2a_me");
                Owner.Status = 2;
                util.ObjectHide("Question_King");
                Owner.Enabled = false;
                return;
            }
		}
	}
}
