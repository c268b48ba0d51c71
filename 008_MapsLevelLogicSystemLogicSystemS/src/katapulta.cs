/*
 * Opens the "Katapulta" window when the owning HOKatapulta entity is clicked while enabled. Clicks
 * on a disabled entity, or clicks without a LogicSystemManager instance, do nothing.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class katapulta : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOKatapulta __ownerEntity;

		public katapulta(GameEntities.HOKatapulta ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += (__entity) =>
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					Click();
			};
		}

		public GameEntities.HOKatapulta Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Enabled == true)
			{
				GameEntities.GameMap.Instance.ShowWindow("Katapulta");
			}
		}
	}
}
