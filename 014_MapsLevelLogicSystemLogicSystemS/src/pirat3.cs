/*
 * Runs a two-step conversation with a pirat. The first click plays a suspicion line and moves
 * Status to 1. A later click succeeds only while the cursor is monkey.png; it then removes that
 * item, strikes out note d1 and removes note d2.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.Renderer;
using Engine.FileSystem;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic for the map object type "pirat3".
	/// </summary>
	public class pirat3 : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public pirat3( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// Both successful branches hide the marker named Question_ plus the owner's name and
			// set Enabled false; Status stays at 1 after the second step.
			if(Owner.Status == 0)
			{
				GameUtil.Say("Suspicion", "pirat5a_me");
				Owner.Status = 1;

				GameUtil.ObjectHide("Question_" + Owner.Name);

				Owner.Enabled = false;
			}
			else if(Owner.Status == 1)
			{
				if(GameMap.Instance.IsCursor("monkey.png"))
				{
					GameUtil.SayNPC("pirat", "pirat6a");

					GameMap.Instance.AddScreenMessage("inv_remove:monkey.png");

					GameUtil.ObjectHide("Question_" + Owner.Name);

					Owner.Enabled = false;

					GameUtil.StrikeoutNote("d1");
					GameUtil.RemoveNotes("d2");
				}
				else
				{
					GameUtil.SayNPC("pirat", "monkey_error");
				}
			}
		}
	}
}
