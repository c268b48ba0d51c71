/*
 * On a click while the owner is enabled, sends the owner to the inventory and runs the finishing
 * steps. It advances progress, strikes out note "e1", posts a screen message carrying the
 * endlevel7a tag and says "finish_level".
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.Utils;
using Engine.SoundSystem;
using Engine.PhysicsSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Serialization;
using GameEntities;
using GameCommon;
using GameEntities.LogicObjects;
using GameEntities.LogicObjects.AI;
using Engine.MapSystem;

using util = Maps_Level__LogicSystem_LogicSystemScripts.util;

namespace Maps_Level_a_LogicSystem_LogicSystemScripts
{
	public class svitok : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public svitok(GameEntities.HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (Engine.EntitySystem.LogicSystemManager.Instance != null)
				{
					Click();
				};
			};
		}

		public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if(Owner.Enabled)
			{
				Owner.FlyToInvertory();
				util.StepProgress();
				util.StrikeoutNote("e1");
				// The message packs the image name, two numbers and the endlevel7a tag into one
				// comma-separated string.
				GameEntities.GameMap.Instance.AddScreenMessage("inv_add:map.png, 31, 633,endlevel7a");
				util.Say("finish_level");
			}
		}
	}
}
