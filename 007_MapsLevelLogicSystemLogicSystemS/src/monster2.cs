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
	public class monster2 : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public monster2( HOCollected ownerEntity )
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
			// Same converter check as the first monster, but loads a different puzzle file.
			if (GameMap.Instance.IsCursor("preobrazovatel.png"))
			{
				// The converter stays in inventory here so it can still be used on other monsters.
				GameMap.Instance.AddScreenMessage("inv_reset");
				util.Exec("ConverterPuzzle ConverterPinguinPuzzle.gui");
			}
			else
			{
				util.Say("error_converter");
			}
		}
	}
}
