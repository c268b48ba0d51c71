using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;


namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class balalaika : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public balalaika(HOCollected ownerEntity)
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
			// Four pieces with no easy-mode branch, so each has to be collected by hand.
			string[] items = { "Balalaika1", "Balalaika2", "Balalaika3", "Balalaika4" };

			if (Owner.Enabled == true)
			{
					Owner.ObjectCollected();

				util.StepProgress();

				util.AddSmallNote("d60", "Balalaika", items);

				//fly to inventory
					int col = util.CollectedItemsCount(items);

					// The count already includes this piece, so the first pickup is case 1. Each
					// count uses its own screen position, and at 4 the note is struck out and
					// removed.
					switch (col)
					{
						case 1:
							GameMap.Instance.AddScreenMessage("inv_add:balalaika.png, 22, 607");
							break;
						case 2:
							GameMap.Instance.AddScreenMessage("inv_add:balalaika.png, 5, 651");
							break;
						case 3:
							GameMap.Instance.AddScreenMessage("inv_add:balalaika.png, 52, 653");
							break;
						case 4:
							GameMap.Instance.AddScreenMessage("inv_add:balalaika.png, 37, 696");
							//strikeout note 1
							util.StrikeoutNote("d50");
							//remove note 1
							util.RemoveNotes("d6");
							break;
						default: break;
					}

				//end of fly to inventory
			}
		}
		#endregion
	}
}
