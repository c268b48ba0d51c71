/*
 * On a click while the owner is enabled, calls FlyToInvertory, advances progress, posts an inv_add
 * message for ydochka.png and strikes out note e3. It then adds note e4 with the arguments fish
 * and 5 and shows the take_fish hint.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem.LogicSystem;
using GameEntities;
using GameEntities.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a Logic Entity Object Type.
	/// </summary>
	public class udochka : LogicEntityObject
	{

		private HOCollected __ownerEntity;

		public udochka( HOCollected ownerEntity )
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
				// ydochka.png is the cursor name mouseRegion watches for before it enables its
				// linked object.
				GameMap.Instance.AddScreenMessage("inv_add:ydochka.png, 35, 631");
				util.StrikeoutNote("e3");
				util.AddSmallBlackNote("e4", "fish", 5);
				util.AvatarHelp("take_fish");
			}
		}
	}
}
