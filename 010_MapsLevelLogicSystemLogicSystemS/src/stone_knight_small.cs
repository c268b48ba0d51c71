/*
 * Handles a small stone knight that accepts balalaika.png. With Status 0 and that item on the
 * cursor, a click removes the item, disables the owner, marks it collected, sets Status 1, shows
 * the object named by TextUserData and steps progress. When CollectedItemsCount reports all four
 * of the knights listed in items, notes "d50" and "d70" are struck out and mult runs. afterMult
 * shows "Question_StoneKnight", enables "Stone-Knight-1" and plays "speak_stoneknight" help.
 */
using Engine;
using Engine.Renderer;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.PhysicsSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class stone_knight_small : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public stone_knight_small(HOCollected ownerEntity)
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
			string[] items = { "Stone-Knight-2", "Stone-Knight-3", "Stone-Knight-4", "Stone-Knight-5" };
			
			// This if has no braces, and the else below pairs with the IsCursor test. With any
			// Status other than 0, a click does nothing at all, not even the "give_balalaika"
			// line.
			if (Owner.Status == 0)
			if (GameMap.Instance.IsCursor("balalaika.png"))
				{
					GameMap.Instance.AddScreenMessage("inv_remove:balalaika.png");

					Owner.Enabled = false;
					Owner.Collected = true;
					Owner.Status = 1;

					util.ObjectShow(Owner.TextUserData); 

					util.StepProgress();

					// Collected is set on this knight just above, before the count is taken.
					int col = util.CollectedItemsCount(items);

					if (col == 4)
					{
						//strikeout note 1 and 3
						util.StrikeoutNote("d50");
						util.StrikeoutNote("d70");

						mult();
				}
	}
				else
				{
					util.Say("give_balalaika");
				}
		
				return;
		}

		public void mult() 
		{
			// mult finds the map class "stone_knight_small" and its designer method "mult" by name
			// and runs it with this object. A missing class or method throws here, and so does a
			// method of another type through the cast.
			LogicClass cls = LogicSystemManager.Instance.MapClassManager.GetByName("stone_knight_small");
			LogicDesignerMethod method = (LogicDesignerMethod)cls.GetMethodByName("mult");
			method.Execute(this);
		}

		public void afterMult()
		{
			util.ObjectShow("Question_StoneKnight");

			util.ObjectEnable("Stone-Knight-1");
			util.AvatarHelp("speak_stoneknight");
		}

		#endregion
	}
}
