/*
 * Opens the "Kran" window when the enabled HOCrane owner is clicked, and then passes "Skip kran"
 * to util.Exec. A disabled owner, or a missing LogicSystemManager instance, makes the click do
 * nothing.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class krane : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCrane __ownerEntity;

		public krane(GameEntities.HOCrane ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += (__entity) =>
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					Click();
			};
		}

		public GameEntities.HOCrane Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Enabled == true)
			{
				GameEntities.GameMap.Instance.ShowWindow("Kran");
				util.Exec("Skip kran");
			}
		}
	}
}
