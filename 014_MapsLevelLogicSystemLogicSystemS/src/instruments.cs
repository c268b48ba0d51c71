/*
 * Handles a click on one of seven tool pieces. If the owner is enabled, it marks the piece
 * collected, advances progress and rebuilds the five group notes c2 to c24. When the set is
 * complete with Pirat_5 as the collectibles list, it adds scope.png to the inventory and shows
 * Pirat_5's question marker, which pirat2 Click then checks against the cursor.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class instruments : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public instruments(GameEntities.HOCollected ownerEntity)
			: base((Engine.EntitySystem.Entity)ownerEntity)
		{
			__ownerEntity = ownerEntity;
			// The click is forwarded only while LogicSystemManager.Instance exists.
			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Click();
				}
			};
		}

		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click()
		{
			string[] array = new string[7]
			{
				"l7_Binokl_0",
				"l7_Teleskop_0",
				"l7_Ochki_0",
				"l7_Krug01_0",
				"l7_Krug02_0",
				"l7_Krug03_0",
				"l7_Yakor_0"
			};
			string[] collectiblesList = new string[1]
			{
				"Pirat_5"
			};
			// Each group array must match its twin in the pirat3b block of MapLogic, which first
			// creates these notes.
			string[] telescope_parts = new string[1]
			{
				"l7_Binokl_0"
			};
			string[] tube_parts = new string[1]
			{
				"l7_Teleskop_0"
			};
			string[] binocular_parts = new string[1]
			{
				"l7_Ochki_0"
			};
			string[] circle_parts = new string[3]
			{
				"l7_Krug01_0",
				"l7_Krug02_0",
				"l7_Krug03_0"
			};
			string[] anchor_parts = new string[1]
			{
				"l7_Yakor_0"
			};
			if (Owner.Enabled)
			{
				Owner.ObjectCollected();
				GameUtil.StepProgress();
				// All five group notes are rebuilt on every click rather than only the clicked
				// piece's group.
				GameUtil.AddSmallNote("c2", "Binokl", telescope_parts);
				GameUtil.AddSmallNote("c21", "Teleskop", tube_parts);
				GameUtil.AddSmallNote("c22", "Ochki", binocular_parts);
				GameUtil.AddSmallNote("c23", "Krug", circle_parts);
				GameUtil.AddSmallNote("c24", "Yakor", anchor_parts);
				if (GameUtil.IsAllItemsCollected(array, collectiblesList))
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_add:scope.png, 27, 625");
					GameUtil.AvatarHelp("give_tools");
					GameUtil.ObjectShow("Question_Pirat_5");
				}
			}
		}
	}
}
