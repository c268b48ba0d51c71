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
	public class monster1 : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public monster1( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//registration of event handlers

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

		public void Click()
		{
			// The converter must be the held item; otherwise the player only hears an error line.
			if (GameMap.Instance.IsCursor("preobrazovatel.png"))
			{
				// Inventory cursor is reset before the puzzle, which loads the given GUI file.
				GameMap.Instance.AddScreenMessage("inv_reset");
				util.Exec("ConverterPuzzle ConverterPandaPuzzle.gui");
			}
			else
			{
				util.Say("error_converter");
			}
		}
	}
}
