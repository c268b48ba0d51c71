/*
 * Handles a click on a crown object. Only while the owner is enabled, it calls FlyToInvertory,
 * advances progress and posts an inv_add message for korona.png. It then enables Imperator, hides
 * Question_Imperator, strikes out note c4 and shows the give_korona hint.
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
	public class corona : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public corona( HOCollected ownerEntity )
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
				Owner.FlyToInvertory();
				util.StepProgress();
				// The two numbers after the image name go to the screen message as part of the
				// same string.
				GameMap.Instance.AddScreenMessage("inv_add:korona.png, 43, 648");
			
				util.ObjectEnable("Imperator");
				util.ObjectHide("Question_Imperator");
			
				util.StrikeoutNote("c4");
				util.AvatarHelp("give_korona");
			}
		}

	}
}
