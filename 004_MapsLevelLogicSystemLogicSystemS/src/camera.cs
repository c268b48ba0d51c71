/*
 * Turns the owner map object each frame it is rendered so that it faces a point stored as text in
 * its TextUserData. The constructor hooks the owner's Render event. Render parses the point,
 * builds a Z-up rotation toward it and writes the resulting angles into the object's Name.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts {
	using Engine;
	using Engine.EntitySystem;
	using Engine.EntitySystem.LogicSystem;
	using Engine.Renderer;
	using Engine.MapSystem;
	using Engine.FileSystem;
	using Engine.SoundSystem;
	using Engine.Utils;
	using Engine.Platform;
	using Engine.UISystem;
	using Engine.MathEx;
	using Engine.Networking;
	using System.IO.Compression;
	using GameCommon;
	using GameCommon.Vehicles;
	using GameEntities;
	using GameEntities.VehicleSystem;
	using Engine.PhysicsSystem;

	public  class camera : LogicEntityObject {

		MapObject __ownerEntity;
		public camera( MapObject ownerEntity ) : base( (Entity)ownerEntity ) {
			__ownerEntity = ownerEntity;

			// Render events that arrive while no LogicSystemManager instance exists are dropped.
			ownerEntity.Render += delegate ( MapObject __entity, Camera camera ) { if( LogicSystemManager.Instance != null ) { Render( camera ); } };
		}

		public new  MapObject Owner { get { return __ownerEntity; } }

		public void Render( Camera camera ) {
			if( Owner.TextUserData != null ) {		
				// TextUserData must parse as a Vec3; when it is null, the rotation is left as it
				// was.
				Vec3 NewFrame = Vec3.Parse( Owner.TextUserData ); 
				Vec3 Direction = NewFrame - Owner.Position;
				
				Direction = Direction.GetNormalize();
				Quat q = Quat.FromDirectionZAxisUp( Direction );
				Angles angels = Quat.FromDirectionZAxisUp( Direction ).ToAngles();

				Owner.Name = angels.ToString();
				Owner.Rotation = q;
			} 
		}
	}
}
