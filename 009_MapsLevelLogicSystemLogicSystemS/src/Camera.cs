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
    public class camera : LogicEntityObject
    {
    
        MapObject __ownerEntity;

        public camera(MapObject ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.Render += delegate( MapObject __entity, Camera camera )
		{
			if( LogicSystemManager.Instance != null )
				Render( camera );
		};

        }

		public MapObject Owner{ get{ return __ownerEntity; } }

		
		public void Render( Camera camera )
		{
		  // TextUserData must hold a Vec3 that Vec3.Parse can read. It is the point the camera
		  // turns to face every frame.
		  if (Owner.TextUserData != null)
		  {
		    Vec3 doorPos = Vec3.Parse(Owner.TextUserData);
		    Vec3 a = doorPos - Owner.Position;
		    a = a.GetNormalize();
		    Quat q = Quat.FromDirectionZAxisUp(a);
		    Angles ret = Quat.FromDirectionZAxisUp(a).ToAngles();
		    // The entity's name is overwritten each frame with the current angles as text, so this
		    // object can't be found again by its original name.
		    Owner.Name = ret.ToString();
		    Owner.Rotation = q;
		   }
		}
    }
}
