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
	public class fish : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public fish( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//registration of event handlers

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				//check if logic system enabled on this map
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};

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

		public void PostCreated( bool loaded )
		{
			// Registered at creation so the owner receives timer updates.
			Owner.AddTimer();
		}

		public void Click()
		{
			if (Owner.Enabled)
			{
				// Resets the inventory cursor before the fish puzzle opens.
				GameMap.Instance.AddScreenMessage("inv_reset");
				// Argument after the puzzle name is the GUI file it loads.
				util.Exec("FishPuzzle AlienFishPuzzle.gui");
			}
		}
	}
}
