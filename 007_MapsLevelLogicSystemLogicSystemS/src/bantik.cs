/*
 * Reacts to clicks on a collectible object: while the owner is enabled, a click sets its status to
 * 1, advances progress, calls FlyToInvertory, posts an inv_add message for bantik.png and strikes
 * out note e6.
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
	public class bantik : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public bantik( HOCollected ownerEntity )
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
				

				GameMap.Instance.AddScreenMessage("inv_add:bantik.png, 102, 631");
				util.StrikeoutNote("e6");

				// The make_murzik hint appears only if l13_Cylinder03_0 already has status 1;
				// karandash runs the same check against l13_Babochka_0 and shows the same hint.
				if (util.ObjectGetStatus("l13_Cylinder03_0") == 1)
				{
					util.AvatarHelp("make_murzik");
				}

			}
		}
	}
}
