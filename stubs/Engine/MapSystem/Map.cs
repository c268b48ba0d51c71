// Stand-in for the engine's map: the entity that the objects of a loaded map are children of. It is
// made by EntitySystemWorld.MapLoad (no scene file exists); it finds its map objects by ray, sphere
// or box (each object's bounds being a box of its Scale around its Position) and tells when an
// object leaves it.
using System;
using System.Collections.Generic;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.MapSystem
{
	public class Map : Entity
	{
		public delegate void RemoveObjectFromNodesDelegate( MapObject obj );
		public delegate bool GetObjectsByRayDelegate( MapObject obj, float scale );
		public delegate void GetObjectsDelegate( MapObject obj );

		static Map instance;

		Degree fov = new Degree( 90 );
		string sourceMapVirtualFileName = "";

		/// <summary>Raised when a map object leaves the map (it is destroyed).</summary>
		public event RemoveObjectFromNodesDelegate RemoveObjectFromNodesEvent;

		public Map()
		{
			instance = this;
		}

		public static Map Instance
		{
			get { return instance; }
		}

		/// <summary>The camera's field of view on this map.</summary>
		public Degree Fov
		{
			get { return fov; }
			set { fov = value; }
		}

		/// <summary>The virtual file name the map was loaded from (Maps\Level1\Map.map).</summary>
		public string SourceMapVirtualFileName
		{
			get { return sourceMapVirtualFileName; }
			internal set { sourceMapVirtualFileName = value ?? ""; }
		}

		/// <summary>The map objects on the map: every live MapObject but the map's own.</summary>
		List<MapObject> GetMapObjects()
		{
			List<MapObject> objects = new List<MapObject>();
			if( Entities.Instance == null )
				return objects;
			foreach( Entity entity in Entities.Instance.GetSnapshot() )
			{
				MapObject obj = entity as MapObject;
				if( obj != null && !obj.IsDestroyed )
					objects.Add( obj );
			}
			return objects;
		}

		/// <summary>
		/// Calls back the objects whose bounds the ray (Origin to Origin + Direction) passes through,
		/// nearest first, with the ray scale (0 to 1) where it enters them, until the callback returns false.
		/// </summary>
		public void GetObjects( Ray ray, GetObjectsByRayDelegate callback )
		{
			List<KeyValuePair<float, MapObject>> hits = new List<KeyValuePair<float, MapObject>>();
			foreach( MapObject obj in GetMapObjects() )
			{
				float scale;
				if( obj.MapBounds.RayIntersection( ray, out scale ) )
					hits.Add( new KeyValuePair<float, MapObject>( scale, obj ) );
			}
			hits.Sort( ( a, b ) => a.Key.CompareTo( b.Key ) );
			foreach( KeyValuePair<float, MapObject> hit in hits )
			{
				if( hit.Value.IsDestroyed )
					continue;
				if( !callback( hit.Value, hit.Key ) )
					break;
			}
		}

		/// <summary>Calls back the objects whose bounds meet the sphere.</summary>
		public void GetObjects( Sphere sphere, GetObjectsDelegate callback )
		{
			foreach( MapObject obj in GetMapObjects() )
			{
				if( obj.IsDestroyed )
					continue;
				Bounds bounds = obj.MapBounds;
				float distanceSqr = 0;
				for( int n = 0; n < 3; n++ )
				{
					float value = sphere.Origin[ n ];
					float nearest = Math.Max( bounds.Minimum[ n ], Math.Min( value, bounds.Maximum[ n ] ) );
					distanceSqr += ( value - nearest ) * ( value - nearest );
				}
				if( distanceSqr <= sphere.Radius * sphere.Radius )
					callback( obj );
			}
		}

		/// <summary>Calls back the objects whose bounds meet the bounds.</summary>
		public void GetObjects( Bounds bounds, GetObjectsDelegate callback )
		{
			foreach( MapObject obj in GetMapObjects() )
			{
				if( !obj.IsDestroyed && obj.MapBounds.IsIntersectsBounds( bounds ) )
					callback( obj );
			}
		}

		/// <summary>A map object with a scene node left the scene.</summary>
		internal void OnRemoveObject( MapObject obj )
		{
			if( RemoveObjectFromNodesEvent != null && obj is MapGeneralObject )
				RemoveObjectFromNodesEvent( obj );
		}

		/// <summary>Raises the Render event of the visible map objects, for the host's frame.</summary>
		internal void RaiseRenderEvents( Camera camera )
		{
			foreach( MapObject obj in GetMapObjects() )
			{
				if( obj.Visible && !obj.IsDestroyed )
					obj.RaiseRender( camera );
			}
		}

		internal override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			if( instance == this )
				instance = null;
		}
	}
}
