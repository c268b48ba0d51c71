// Stand-in for the engine's regions: a box on the map (Scale size around Position) that tells, each
// entity tick, which map objects came into it (their position inside the box) and which left it.
using System.Collections.Generic;
using Engine.EntitySystem;
using Engine.MathEx;

namespace Engine.MapSystem
{
	public class Region : MapObject
	{
		public delegate void ObjectInOutDelegate( Entity entity, MapObject obj );

		readonly List<MapObject> objectsInside = new List<MapObject>();

		public event ObjectInOutDelegate ObjectIn;
		public event ObjectInOutDelegate ObjectOut;

		public Region()
		{
		}

		bool IsInside( MapObject obj )
		{
			Bounds bounds = MapBounds;
			Vec3 p = obj.Position;
			return p.X >= bounds.Minimum.X && p.X <= bounds.Maximum.X &&
				p.Y >= bounds.Minimum.Y && p.Y <= bounds.Maximum.Y &&
				p.Z >= bounds.Minimum.Z && p.Z <= bounds.Maximum.Z;
		}

		/// <summary>Called by the world each entity tick: raises ObjectOut for the objects that left, then ObjectIn for those that came in.</summary>
		internal void UpdateObjectsInside()
		{
			if( !IsPostCreated || IsDestroyed || Entities.Instance == null )
				return;

			List<MapObject> inside = new List<MapObject>();
			foreach( Entity entity in Entities.Instance.GetSnapshot() )
			{
				MapObject obj = entity as MapObject;
				if( obj == null || obj == this || obj is Region || !obj.IsPostCreated || obj.IsDestroyed )
					continue;
				if( IsInside( obj ) )
					inside.Add( obj );
			}

			foreach( MapObject obj in objectsInside.ToArray() )
			{
				if( inside.Contains( obj ) )
					continue;
				objectsInside.Remove( obj );
				if( ObjectOut != null )
					ObjectOut( this, obj );
			}
			foreach( MapObject obj in inside )
			{
				if( objectsInside.Contains( obj ) || obj.IsDestroyed )
					continue;
				objectsInside.Add( obj );
				if( ObjectIn != null )
					ObjectIn( this, obj );
			}
		}
	}
}
