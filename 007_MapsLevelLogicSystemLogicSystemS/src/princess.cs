/*
 * Runs a three-stage NPC exchange keyed by Owner.Status. Status 0 plays an opening line and moves
 * to 1. Status 1 takes cat.png from the cursor and moves to 2. Status 2 takes bantikgingercat.png,
 * advances progress, moves to 3, strikes out e1 and removes notes e3, e4, e6 and e7. Each stage
 * that advances hides Question_Princess and disables the owner; a wrong cursor plays
 * error_princess and leaves the status unchanged.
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
	public class princess : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public princess( HOCollected ownerEntity )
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
			// Status 3, or any other value, matches no branch, so later clicks do nothing.
			if (Owner.Status == 0)
			{
				util.Say("princess1a_me");
				Owner.Status = 1;
				util.ObjectHide("Question_Princess");
				Owner.Enabled = false;
			}
			else if (Owner.Status == 1)
			{
				// cat.png is the inventory item the cat script adds when it moves to status 2.
				if (GameMap.Instance.IsCursor("cat.png"))
				{
					GameMap.Instance.AddScreenMessage("inv_remove:cat.png");
					util.ObjectHide("Question_Princess");
					Owner.Status = 2;
					Owner.Enabled = false;
					util.SayNPC("princess", "princess2a");
				}
				else
				{
					util.SayNPC("princess", "error_princess");
				}
			}
			else if (Owner.Status == 2)
			{
				if (GameMap.Instance.IsCursor("bantikgingercat.png"))
				{
					util.StepProgress();
					GameMap.Instance.AddScreenMessage("inv_remove:bantikgingercat.png");
					util.ObjectHide("Question_Princess");
					Owner.Status = 3;
					Owner.Enabled = false;
					util.SayNPC("princess", "princess3a");
					util.StrikeoutNote("e1");
					util.RemoveNote("e3");
					util.RemoveNote("e4");
					util.RemoveNote("e6");
					util.RemoveNote("e7");
				}
				else
				{
					util.SayNPC("princess", "error_princess");
				}
			}

		}
	}
}
