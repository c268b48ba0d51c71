/// <summary>
/// Defines a script of the 'MapObject' entity type.
/// </summary>
using System;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.PhysicsSystem;
using Engine.MathEx;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Script attached to a map object that, on every render of its owner, turns the owner toward a
	/// point read from the owner's TextUserData.
	/// </summary>
	public class camera : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private Engine.MapSystem.MapObject __ownerEntity;

		public camera( Engine.MapSystem.MapObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			// Both handlers forward only while a LogicSystemManager instance exists, so the script
			// methods do not run without an active logic system.
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, System.Boolean loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
			
			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
			{
				if( LogicSystemManager.Instance != null )
					Render( camera );
			};

		}

		//This object entity
		public Engine.MapSystem.MapObject Owner
		{
			get { return __ownerEntity; }
		}

		//
		// event: PostCreated: Level 3 Logic System Script
		//
		public void PostCreated(System.Boolean loaded)
		{
		}

		//
		// event: Render: Level 3 Logic System Script
		//
		public void Render(Engine.Renderer.Camera camera)
		{
			// A null TextUserData leaves the rotation untouched; otherwise the text is parsed
			// again as a Vec3 target on every render call.
			if(Owner.TextUserData != null){
				Engine.MathEx.Vec3 TargetPos = Engine.MathEx.Vec3.Parse(Owner.TextUserData);

				// Direction from owner to target, made unit length; e.g. owner (0,0,0) and target
				// (3,4,0) give (0.6,0.8,0).
				Vec3 rforward = TargetPos - Owner.Position;
				rforward = rforward.GetNormalize();
				// The rotation looks along rforward and keeps the Z axis as up.
				Quat qt = Quat.FromDirectionZAxisUp( rforward);
				Angles a = Quat.FromDirectionZAxisUp( rforward).ToAngles();
				// The owner's Name is overwritten each frame with these angles as text.
				Owner.Name = a.ToString();
				Owner.Rotation = qt;
			}
		}

	}
}
