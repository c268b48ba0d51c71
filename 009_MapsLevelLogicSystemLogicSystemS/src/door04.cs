using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.UISystem;
using Engine.SoundSystem;
using GameCommon;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class door04 : LogicEntityObject
    {
    
        HOCollected __ownerEntity;

        public door04(HOCollected ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.Click += delegate( Dynamic __entity )
		{
			if( LogicSystemManager.Instance != null )
				Click( );
		};

        }

		public HOCollected Owner{ get{ return __ownerEntity; } }

		
		public void Click( )
		{
		  // Disabling the door first makes later clicks do nothing while the camera sequence runs.
		  Owner.Enabled = false;
		  CameraShow();
		}
		
		public void SetUpKnights()
		{
		  HOCollected knight2 = Entities.Instance.GetByName("Knight02") as HOCollected;
		  if (knight2 != null)
		  {
		     // Angles are in degrees around Z. These fixed poses put both knights back in place,
		     // and they stay disabled so they can't be clicked.
		     knight2.Rotation = new Angles(0.0f,0.0f,68.0f).ToQuat();
		     knight2.Position = new Vec3(12f, -0.47f, 5.98f);
		  }
		  HOCollected knight1 = Entities.Instance.GetByName("Knight01") as HOCollected;
		   if (knight1 != null)
		  {
		     knight1.Rotation = new Angles(0.0f,0.0f,270.0f).ToQuat();
		     knight1.Position = new Vec3(5.0f, -0.84f, 5.98f);
		  }
		  util.ObjectHide("Knight01_Hidden");
		  util.ObjectShow("Knight01");
		  util.ObjectDisable("Knight01");
		  util.ObjectShow("Knight02");
		  util.ObjectDisable("Knight02");
		}
		
		public void CameraShow()
		{
		  // The designer method "CameraShow" on map class "door04" is looked up by name each time.
		  // If the class or method is missing, a NullReferenceException follows.
		  LogicClass cl = LogicSystemManager.Instance.MapClassManager.GetByName("door04");
		  LogicDesignerMethod m = cl.GetMethodByName("CameraShow") as LogicDesignerMethod;
		  m.Execute(this, new object[0]);
		}
		
		public void loadNextLevel()
		{
		  // Backslashes are escaped, so the message carries the path Maps\Level3\Map.map.
		  GameMap.Instance.AddScreenMessage("NeedMapLoad:Maps\\Level3\\Map.map");
		}

    }
}
