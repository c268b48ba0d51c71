/*
 * Reacts to clicks on a collectible object: while the owner is enabled, a click sets its status to
 * 1, advances progress, calls FlyToInvertory, posts an inv_add message for karandash.png and
 * strikes out note e7.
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
	public class karandash : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public karandash( HOCollected ownerEntity )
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
				Owner.Status = 1;
				util.StepProgress();
				Owner.FlyToInvertory();
				
				GameMap.Instance.AddScreenMessage("inv_add:karandash.png, 96, 685");
				util.StrikeoutNote("e7");

				// The make_murzik hint appears only once l13_Babochka_0 has status 1; bantik runs
				// the same check against l13_Cylinder03_0.
				if (util.ObjectGetStatus("l13_Babochka_0") == 1)
				{
					util.AvatarHelp("make_murzik");
				}

			}
		}

	}
}
