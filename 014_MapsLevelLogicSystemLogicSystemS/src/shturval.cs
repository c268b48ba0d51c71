/*
 * Opens the "ShturvalPuzzle" window whenever the owning HOCollected entity is clicked.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	using Engine;
	using Engine.EntitySystem;
	using Engine.Renderer;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.FileSystem;
	using GameEntities;

	public class shturval : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//auto generated code
		GameEntities.HOCollected __ownerEntity;
		/// <summary>
		/// Stores the owner and subscribes to its Click event; clicks are forwarded only while a
		/// LogicSystemManager instance exists.
		/// </summary>
		public shturval( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					Click();
			};
		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		//auto generated code

		public void Click()
		{
			GameMap.Instance.ShowWindow("ShturvalPuzzle");
		}
	}
}
