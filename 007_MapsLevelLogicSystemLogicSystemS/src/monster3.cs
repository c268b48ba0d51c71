/*
 * On a click, starts the converter puzzle only when preobrazovatel.png is on the cursor; otherwise
 * it says error_converter. Neither Enabled nor Status is checked, so every click takes one of the
 * two branches.
 */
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
	public class monster3 : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public monster3( HOCollected ownerEntity )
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
			if (GameMap.Instance.IsCursor("preobrazovatel.png"))
			{
				GameMap.Instance.AddScreenMessage("inv_reset");
				// Besides the inventory reset, this branch also removes preobrazovatel.png before
				// running ConverterPrincessPuzzle.gui.
				GameMap.Instance.AddScreenMessage("inv_remove:preobrazovatel.png");
				util.Exec("ConverterPuzzle ConverterPrincessPuzzle.gui");
			}
			else
			{
				util.Say("error_converter");
			}
		}
	}
}
