/*
 * Runs a Status-driven exchange with the owning NPC. Status 0 starts the talk, Status 1 waits for
 * slovarik.png on the cursor, and Status 2 waits for fish2.png. Statuses 3 and 4 each advance on
 * any click, stopping at 5. A wrong cursor leaves Status unchanged and plays an error line.
 * Successful steps disable the owner and, except at Status 1, hide Question_Pinguin.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Renderer;
using GameEntities;
using System.Windows;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class pinguin : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public pinguin( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
		}

		[FieldSerialize]
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// Every branch returns or is the last one, so one click moves at most one step. Status
			// 5 matches nothing.
			if (Owner.Status == 0)
			{
				util.Say("pinguin1a_me");

				Owner.Status = 1;

				//object hide
				util.ObjectHide("Question_Pinguin");
				Owner.Enabled = false;
				return;
			}
			if (Owner.Status == 1)
			{
				// slovarik.png comes from book_pinguin. This step strikes out g1 and removes g3
				// and g4, the notes linked to that book step.
				if (GameMap.Instance.IsCursor("slovarik.png"))
				{
					Owner.Status = 2;
					Owner.Enabled = false;
				
					util.StrikeoutNote("g1");
					util.RemoveNote("g3");
					util.RemoveNote("g4");

					util.SayNPC("pinguin", "pinguin2a");
					GameMap.Instance.AddScreenMessage("inv_remove:slovarik.png");
				}
				else
				{
					util.Say("error_pinguin1");
				}
				return;
			}
			if (Owner.Status == 2)
			{
				if (GameMap.Instance.IsCursor("fish2.png"))
				{
					Owner.Status = 3;
					Owner.Enabled = false;

					util.SayNPC("pinguin", "pinguin3a");
					GameMap.Instance.AddScreenMessage("inv_remove:fish2.png");
					util.ObjectHide("Question_Pinguin");
					
				}
				else
				{
					util.SayNPC("pinguin", "error_pinguin2");
				}
				return;
			}
			if (Owner.Status == 3)
			{
				Owner.Status = 4;
				Owner.Enabled = false;

				util.SayNPC("pinguin", "pinguin4a");
				util.ObjectHide("Question_Pinguin");
				return;
			}
			if (Owner.Status == 4)
			{
				Owner.Status = 5;
				Owner.Enabled = false;

				util.SayNPC("pinguin", "pinguin5a");
				util.ObjectHide("Question_Pinguin");
			}
		}

	}
}
