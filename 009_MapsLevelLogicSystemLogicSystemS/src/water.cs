/*
 * Target for thrown stones. Each click with the "stone.png" cursor raises the owner's Status by
 * one, advances progress, removes one stone icon and splashes the "Water" plane where the mouse
 * ray meets a horizontal plane. Once Status reaches 4 in easy mode or 7 otherwise, the Shark
 * entity is enabled and sent once along its path. At that point the owner is disabled and note
 * "2stones2" is struck out. These thresholds match the stone counts that kamen allows in each
 * mode.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.EditorInternal;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic of <see cref="GameEntities.HOCollected"/> entity type.
	/// </summary>
	public class water : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public water( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) { Click(); } }; 
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		//Designer method
       public void Click()
{

if( GameMap.Instance.IsCursor( "stone.png" ) )
{
// Status is the throw counter. Example: in normal mode the seventh throw takes it from 6 to 7 and
// releases the Shark.
Owner.Status += 1;
util.StepProgress();

			// Plane from the coefficients (0, 0, 1, -1.45), whose normal points along Z, so it is
			// horizontal.
			Plane plane = new Plane(0, 0, 1, -1.45f);

			// Ray from the default camera through the current mouse position; the splash point is
			// found where it meets the plane.
			Ray ray = Engine.Renderer.RendererWorld.Instance.DefaultCamera.GetCameraToViewportRay(EngineApp.Instance.MousePosition);
			float scale;

			if (float.IsNaN(ray.Direction.X))
			{
				GameMap.Instance.AddScreenMessage("Error vector dir.");
			}
			if (!plane.RayIntersection(ray, out scale))
			{
				GameMap.Instance.AddScreenMessage("Error ray intersection.");
			}

			Vec3 pos = ray.GetPointOnRay(scale);

			// If no WaterPlane named "Water" exists, the splash is skipped but the rest of the
			// throw still counts.
			WaterPlane waterPlane = Entities.Instance.GetByName("Water") as WaterPlane;
			if( waterPlane != null )
				waterPlane.CreateSplash( WaterPlaneType.SplashTypes.Small, pos );
GameMap.Instance.AddScreenMessage("inv_remove:stone.png");
if (GameMap.Instance.EasyMode)
{

				// The comparison uses >=, so a throw that lands past the threshold still triggers
				// the same branch.
				if ( Owner.Status >= 4)
                                {
	                 GameMap.Instance.AddScreenMessage("help_disabled:attack_shark");

 GameEntities.HOCollected sharkEntity = Entities.Instance.GetByName("Shark") as GameEntities.HOCollected;
                            if (sharkEntity !=null)
                            {
                                sharkEntity.MoveOnPath = MoveTypes.OnePass;
                                sharkEntity.AddTimer();
                                sharkEntity.Enabled = true;
                            }
                            util.AvatarHelp("attack_shark");
                                Owner.Enabled = false;
				                    util.StrikeoutNote("2stones2");

}
}
else
{
				if ( Owner.Status >= 7)
                                {
	                 GameMap.Instance.AddScreenMessage("help_disabled:attack_shark");

 GameEntities.HOCollected sharkEntity = Entities.Instance.GetByName("Shark") as GameEntities.HOCollected;
                            if (sharkEntity !=null)
                            {
                                sharkEntity.MoveOnPath = MoveTypes.OnePass;
                                sharkEntity.AddTimer();
                                sharkEntity.Enabled = true;
                            }
                            util.AvatarHelp("attack_shark");
                                Owner.Enabled = false;
				                    util.StrikeoutNote("2stones2");

}
}}
}
	}
}
