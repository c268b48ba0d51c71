using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class kamin : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public kamin(HOCollected ownerEntity)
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
				// The ingredients must be on the cursor; inv_reset is sent before the Kamin window
				// opens.
				if (GameMap.Instance.IsCursor("ingridients.png"))
				{
					GameMap.Instance.AddScreenMessage("inv_reset");
					GameMap.Instance.ShowWindow("Kamin");
			}
				else
				{
					util.Say("place_kastrula");
				}
		}
		#endregion
	}
}
