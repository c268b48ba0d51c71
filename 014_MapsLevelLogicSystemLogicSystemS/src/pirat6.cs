/*
 * Runs a two-step conversation with a pirat. The first click plays a suspicion line and sets
 * Status 1. A later click plays the pirat's reply, strikes out note g1 and removes note g2. No
 * item is needed at the second step.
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
	/// Defines a logic for the map object type "pirat6".
	/// </summary>
	public class pirat6 : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public pirat6( HOCollected ownerEntity )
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
			// Each step hides the marker named Question_ plus the owner's name and disables the
			// owner; Status stays at 1 afterwards.
			if(Owner.Status == 0)
			{
				GameUtil.Say("Suspicion", "pirat11a_me");
				Owner.Status = 1;

				GameUtil.ObjectHide("Question_" + Owner.Name);

				Owner.Enabled = false;
			}
			else if(Owner.Status == 1)
			{
				GameUtil.SayNPC("pirat", "pirat12a");

				GameUtil.ObjectHide("Question_" + Owner.Name);

				Owner.Enabled = false;

				GameUtil.StrikeoutNote("g1");
				GameUtil.RemoveNotes("g2");
			}
		}
	}
}
