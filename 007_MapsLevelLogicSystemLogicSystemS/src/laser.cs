/*
 * On a click while the owner is enabled, strikes out note d3, calls FlyToInvertory, advances
 * progress and posts an inv_add message for preobrazovatel.png. It then enables l13_Monster-2_0,
 * shows Question_Monster2, adds note d4 with the arguments monster and 3, and shows the
 * free_monsters hint.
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
	public class laser : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public laser( HOCollected ownerEntity )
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
				util.StrikeoutNote("d3");
				Owner.FlyToInvertory();
				util.StepProgress();
				// preobrazovatel.png is the cursor that monster3 checks before it starts its
				// puzzle.
				GameMap.Instance.AddScreenMessage("inv_add:preobrazovatel.png, 35, 654");
			
				util.ObjectEnable("l13_Monster-2_0");
				util.ObjectShow("Question_Monster2");
				util.AddSmallBlackNote("d4", "monster", 3);
				util.AvatarHelp("free_monsters");
			}
		}

	}
}
