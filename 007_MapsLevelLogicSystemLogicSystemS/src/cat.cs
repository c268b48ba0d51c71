/*
 * Runs a two-step interaction on a cat object, keyed by Owner.Status. At status 0 a click says a
 * line, moves to status 1, disables the owner, enables l13_Ydochka_0 and adds note e3. At status 1
 * a click counts only with alienfish.png on the cursor: it swaps that item for cat.png in the
 * inventory, sets status 2, and enables, shows and sets status 1 on Princess.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.UISystem;
using GameEntities;
using GameEntities.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a Logic Entity Object Type.
	/// </summary>
	public class cat : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public cat( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//registration of event handlers

			ownerEntity.Click += delegate( Dynamic __entity )
			{

				//check if logic system enabled on this map
				if( LogicSystemManager.Instance != null )
					Click();
			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Status == 0)
			{
				util.StepProgress();
				util.Say("Suspicion", "cat_untouch");
				Owner.Status = 1;
				Owner.Enabled = false;
				util.ObjectEnable("l13_Ydochka_0");
				util.AddSmallBlackNote("e3", "udochka", 1);
				util.AvatarHelp("find_udochka");
			}
			else
			if (Owner.Status == 1)
			{
				// Any other cursor leaves the status at 1 and only plays error_cat, so this step
				// can be tried again.
				if (GameMap.Instance.IsCursor("alienfish.png"))
				{
					util.StepProgress();
					Owner.ObjectCollected();
					GameMap.Instance.AddScreenMessage("inv_remove:alienfish.png");
					GameMap.Instance.AddScreenMessage("inv_add:cat.png, 45, 629");
					Owner.Status = 2;
					Owner.Enabled = false;
				
					util.ObjectEnable("Princess");
					util.ObjectShow("Princess");
					util.ObjectSetStatus("Princess", 1);
					util.AvatarHelp("give_murzik");
				}
				else
				{
					util.Say("error_cat");
				}
			}
		}
	}
}
