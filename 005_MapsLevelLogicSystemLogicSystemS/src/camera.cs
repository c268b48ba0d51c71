/*
 * Each time the owner object renders, turns it to face a point stored as text in its TextUserData,
 * and does nothing when that text is null. The direction from the object's position to the parsed
 * point is normalized and converted to a Z-up rotation, which becomes the object's Rotation. The
 * matching angles are written as text into the object's Name.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	using Engine;
	using Engine.EntitySystem;
	using Engine.EntitySystem.LogicSystem;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.Renderer;
	using GameEntities;
	
	public class camera : LogicEntityObject
	{
		Engine.MapSystem.MapObject __ownerEntity;
		public camera( MapObject ownerEntity ) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Render += delegate(MapObject __entity, Camera camera) { if (LogicSystemManager.Instance != null) Render( camera);};
		}

		public new Engine.MapSystem.MapObject Owner { get { return __ownerEntity; } }

		public void Render(Camera camera)
		{
			if (Owner.TextUserData != null)
			{
				Vec3 destPos = Vec3.Parse(Owner.TextUserData);
				Vec3 dir = destPos - Owner.Position;
				dir = dir.GetNormalize();
				Quat q = Quat.FromDirectionZAxisUp(dir);
				Angles angles = Quat.FromDirectionZAxisUp(dir).ToAngles();
				Owner.Name = angles.ToString();
				Owner.Rotation = q;
			}
		}
	}
}
