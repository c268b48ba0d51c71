/*
 * On a click while the owner is enabled, hides the owner and shows l13smallCannon. It then posts
 * screen messages that open a CannonWindow for l13smallCannon and switch to the camera named
 * CameraCannon, and runs the command Skip small_cannon.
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
	public class fake_pushka : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public fake_pushka( HOCollected ownerEntity )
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
			if (Owner.Enabled)
			{
				// Only Visible is changed here; Enabled is left as it was.
				Owner.Visible = false;
				util.ObjectShow("l13smallCannon");
				GameMap.Instance.AddScreenMessage("CannonWindow:l13smallCannon");
				GameMap.Instance.AddScreenMessage("setCamera:CameraCannon");
				util.Exec("Skip small_cannon");
			}
		}
	}
}
