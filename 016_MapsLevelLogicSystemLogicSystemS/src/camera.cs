/*
 * On every Render event, turns the owning map object to face a point parsed from its TextUserData
 * and writes the resulting angles into its Name.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Renderer;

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
				{
					Render( camera );
				}
			};
		}

		[FieldSerialize]
		public MapObject Owner
		{
			get { return __ownerEntity; }
		}

		public void Render( Camera camera )
		{
			if (Owner.TextUserData != null)
			{
				// TextUserData must parse as a Vec3. The facing direction is the normalized vector
				// from the object's position to that point: position (0,0,0) with target (3,0,4)
				// gives (0.6,0,0.8).
				Vec3 position = Vec3.Parse(Owner.TextUserData);
				Vec3 FixLook = position - Owner.Position;
				FixLook = FixLook.GetNormalize();
				Quat q = Quat.FromDirectionZAxisUp(FixLook);
				Angles ang = Quat.FromDirectionZAxisUp(FixLook).ToAngles();
				Owner.Name = ang.ToString();
				Owner.Rotation = q;
			}

		}
	}
}
