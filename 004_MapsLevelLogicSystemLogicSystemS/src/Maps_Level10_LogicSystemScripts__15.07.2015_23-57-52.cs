/*
 * Turns a click on the enabled owner into a swap to another object. The owner is hidden and
 * "l10HOCannon" is shown and enabled. A "CannonWindow:l10HOCannon" screen message is posted,
 * Light_1 is switched off and Light_0 on, and the "Skip cannon" command is run.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	//LogicClassDescription for class 'fake_cannon'
	public class fake_cannon : LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public fake_cannon( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}
		
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		
		public void Click()
		{
			if (Owner.Enabled)
			{
				Owner.Visible = false;
				util.ObjectShow("l10HOCannon");
				util.ObjectEnable("l10HOCannon");

				GameEntities.GameMap.Instance.AddScreenMessage("CannonWindow:l10HOCannon");
				
					// A light that is missing or is not a Light is skipped.
					Engine.MapSystem.Light light = Engine.EntitySystem.Entities.Instance.GetByName("Light_1") as Engine.MapSystem.Light;
					if (light != null)
						light.Visible = false;


					Engine.MapSystem.Light light0 = Engine.EntitySystem.Entities.Instance.GetByName("Light_0") as Engine.MapSystem.Light;
					if (light0 != null)
						light0.Visible = true;
				util.Exec("Skip cannon");

            }
		}
	}
}
