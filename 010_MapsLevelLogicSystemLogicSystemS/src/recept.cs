/*
 * Handles picking up the recipe. An enabled click sends the owner to the inventory, steps progress
 * and opens the easy or normal recipe dialog. It then adds resept.png to the inventory, makes the
 * nineteen ingredients collectable and plays "find_ingridients" help. Last, it strikes out "с10"
 * and writes the six ingredient group notes with the same IDs and groups that ingridients.cs
 * redraws on each pickup.
 */
using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class recept : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public recept(HOCollected ownerEntity)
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

			// Every ingredient name, handed to EnableItemsToCollected; it matches the full list
			// used by ingridients.cs.
			string[] items = { "Kastrula", "Wheat1", "Wheat2", "Wheat3", 
								 "Egg01", "Egg02", "Egg03", "Egg04", "Egg05", 
								 "Egg06", "Egg07", "GeoSphere01", "GeoSphere02", 
								 "Milk", "Champaign01", "Champaign02", "Champaign03", 
								 "Champaign04", "Champaign05"};

			// Each group array backs one note line named by its ID, e.g. "с43" tracks the seven
			// eggs.
			string[] items1 = { "Kastrula"};
			string[] items2 = { "Wheat1", "Wheat2", "Wheat3"};
			string[] items3 = { "Egg01", "Egg02", "Egg03", "Egg04", "Egg05","Egg06", "Egg07"};
			string[] items4 = { "GeoSphere01", "GeoSphere02" };
			string[] items5 = { "Milk" };
			string[] items6 = { "Champaign01", "Champaign02", "Champaign03", "Champaign04", "Champaign05" };

			// A disabled recipe ignores clicks; the whole sequence below runs only for an enabled
			// owner.
			if (Owner.Enabled == true)
			{
					Owner.FlyToInvertory();

					util.StepProgress();

					// The dialog is chosen by the same EasyMode flag that later picks the note
					// style.
					if(GameMap.Instance.EasyMode)
						util.Exec("PuzzleTemplate DialogReceptEasy.gui");
					else
						util.Exec("PuzzleTemplate DialogRecept.gui");

					// Unlike the other inventory adds here, this message carries a fourth field,
					// "recept", after the icon and two coordinates.
					GameMap.Instance.AddScreenMessage("inv_add:resept.png, 35, 614,recept");
					util.EnableItemsToCollected(items);
					util.AvatarHelp("find_ingridients");

					//strikeout note5
					util.StrikeoutNote("с10");

					if (GameMap.Instance.EasyMode)
					{
						util.AddSmallNoteEasyMode("с41", "Kastrula", items1);
						util.AddSmallNoteEasyMode("с42", "Wheat", items2);
						util.AddSmallNoteEasyMode("с43", "Egg", items3);
						util.AddSmallNoteEasyMode("с44", "Dyna", items4);
						util.AddSmallNoteEasyMode("с45", "Milk", items5);
						util.AddSmallNoteEasyMode("с46", "Champaign", items6);
					}
					else
					{
						util.AddSmallNote("с41", "Kastrula", items1);
						util.AddSmallNote("с42", "Wheat", items2);
						util.AddSmallNote("с43", "Egg", items3);
						util.AddSmallNote("с44", "Dyna", items4);
						util.AddSmallNote("с45", "Milk", items5);
						util.AddSmallNote("с46", "Champaign", items6);
					}
					//just go to next row in small note
					util.AddSmallNote("с49", "\n");
			}
		}
		#endregion
	}
}
