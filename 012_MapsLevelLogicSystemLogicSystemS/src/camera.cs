using Engine;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Utils;
using Engine.UISystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.ScriptSystem;
using GameEntities;

#if !DEPLOY
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.FileSystem;


using Engine.EntitySystem.LogicSystem;
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class camera : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		Engine.MapSystem.MapObject __ownerEntity;

		public camera( Engine.MapSystem.MapObject ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null ) Render( camera );
			};
		}
		public new Engine.MapSystem.MapObject Owner { get { return __ownerEntity; } }


		public void Render( Engine.Renderer.Camera camera )
		{
			if (Owner.TextUserData != null)
			{
				
				Vec3 pointOfview = Vec3.Parse(Owner.TextUserData);
				
				Vec3 newDir = pointOfview - Owner.Position;
				
				
				newDir = newDir.GetNormalize();
				Quat newDir2 = Quat.FromDirectionZAxisUp(newDir);
				Angles newDirAngle = Quat.FromDirectionZAxisUp(newDir).ToAngles();
				Owner.Name = newDirAngle.ToString();
				Owner.Rotation = newDir2;
			}
		}
	}
}
#endif
