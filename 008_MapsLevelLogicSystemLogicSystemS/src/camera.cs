/*
 * On each render, turns the owning map object toward a point read from its TextUserData and writes
 * the resulting angles into its Name.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MathEx;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class camera : LogicEntityObject
    {
        MapObject __ownerEntity;

        public camera( MapObject ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Render += delegate( MapObject __entity, Camera camera )
            {
                if( LogicSystemManager.Instance != null )
                    Render( camera );
            };
        }

        public MapObject Owner
        {
            get { return __ownerEntity; }
        }

        public void Render( Camera camera)
        {
			// With no TextUserData the rotation stays as it is. When present, the text is parsed
			// as a Vec3 target.
			if (Owner.TextUserData != null)
			{
				Vec3 target = Vec3.Parse(Owner.TextUserData);
				Vec3 dir = target - Owner.Position;
				dir = dir.GetNormalize();

				// Builds the rotation that points along dir, with Z as the up axis.
				Quat rot = Quat.FromDirectionZAxisUp(dir);

				Angles ang = Quat.FromDirectionZAxisUp(dir).ToAngles();
				Owner.Name = ang.ToString();

				Owner.Rotation = rot;
			}
        }

    }
}
