// Stand-in for the engine's entity system world: it holds the entities, ticks them at a fixed rate
// by real elapsed time, loads a map (the map entity and its level's logic scripts; no scene file
// exists) and saves the world to a .world file and loads it back.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Engine.MapSystem;
using Engine.Utils;

namespace Engine.EntitySystem
{
	/// <summary>
	/// How the world was made: Map is a map loaded fresh, World a world loaded from a saved game.
	/// </summary>
	public enum SerializationModes
	{
		Map,
		World,

		/// <summary>A map saved by the map editor; never the case in the game.</summary>
		MapForEditor,
	}

	public sealed class EntitySystemWorld
	{
		static EntitySystemWorld instance;

		readonly Stopwatch clock = Stopwatch.StartNew();
		double executedTime;

		bool simulation = true;
		bool systemPauseOfSimulation;
		bool ticking;
		SerializationModes serializationMode = SerializationModes.Map;

		EntitySystemWorld()
		{
		}

		public static EntitySystemWorld Instance
		{
			get { return instance; }
		}

		/// <summary>Starts the entity system: the registry and the world object. The physics world is started by the game.</summary>
		public static bool Init()
		{
			if( instance != null )
				return true;
			instance = new EntitySystemWorld();
			Entities.Init();
			World.Init();
			return true;
		}

		public static void Shutdown()
		{
			if( instance == null )
				return;
			instance.MapDestroy();
			World.Shutdown();
			Entities.Shutdown();
			instance = null;
		}

		/// <summary>Whether entity ticks run.</summary>
		public bool Simulation
		{
			get { return simulation; }
			set
			{
				if( simulation == value )
					return;
				simulation = value;
				ResetExecutedTime();
			}
		}

		/// <summary>A pause of the simulation by the system (a window in front): no entity ticks run while it is on.</summary>
		public bool SystemPauseOfSimulation
		{
			get { return systemPauseOfSimulation; }
			set
			{
				if( systemPauseOfSimulation == value )
					return;
				systemPauseOfSimulation = value;
				ResetExecutedTime();
			}
		}

		public SerializationModes SerializationMode
		{
			get { return serializationMode; }
		}

		internal bool IsTicking
		{
			get { return ticking; }
		}

		double Now
		{
			get { return clock.Elapsed.TotalSeconds; }
		}

		/// <summary>Forgets the time since the last tick, so the next Tick runs no backlog.</summary>
		public void ResetExecutedTime()
		{
			executedTime = Now;
		}

		/// <summary>
		/// Runs the entity ticks that are due by the real time elapsed since the last one (one each
		/// Entity.TickDelta) while the simulation runs, then deletes the entities set for deletion.
		/// </summary>
		public void Tick()
		{
			if( ticking )
				return;

			double now = Now;
			if( !simulation || systemPauseOfSimulation )
				executedTime = now;
			//a backlog longer than a second (the program stood still) is dropped, not caught up
			if( now - executedTime > 1.0 )
				executedTime = now - 1.0;

			ticking = true;
			try
			{
				while( executedTime + Entity.TickDelta <= now )
				{
					executedTime += Entity.TickDelta;
					TickEntities();
					if( !simulation || systemPauseOfSimulation )
					{
						executedTime = now;
						break;
					}
				}
			}
			finally
			{
				ticking = false;
			}

			if( Entities.Instance != null )
				Entities.Instance.DeleteEntitiesQueuedForDeletion();
		}

		void TickEntities()
		{
			if( Entities.Instance == null )
				return;
			foreach( Entity entity in Entities.Instance.GetSnapshot() )
			{
				if( entity.IsDestroyed )
					continue;
				entity.DoTick();
				Region region = entity as Region;
				if( region != null && !region.IsDestroyed )
					region.UpdateObjectsInside();
			}
			foreach( Entity entity in Entities.Instance.GetSnapshot() )
			{
				MapObject obj = entity as MapObject;
				if( obj != null && !obj.IsDestroyed )
					obj.UpdateAttachedMapObjects();
			}
			Entities.Instance.DeleteEntitiesQueuedForDeletion();
		}

		/// <summary>
		/// Destroys the current map and loads the one named (Maps\<Level>\Map.map): creates the map
		/// entity (the Map subclass of the loaded assemblies), loads Bin/Maps_<Level>_LogicSystemScripts.dll
		/// when it exists, binds the map's logic class and post-creates the map.
		/// </summary>
		public bool MapLoad( string virtualFileName )
		{
			Map map = CreateMap( virtualFileName, SerializationModes.Map );
			if( map == null )
				return false;
			map.PostCreate();
			ResetExecutedTime();
			return true;
		}

		internal Map CreateMap( string virtualFileName, SerializationModes mode )
		{
			if( string.IsNullOrEmpty( virtualFileName ) )
			{
				Log.Error( "EntitySystemWorld: MapLoad: no map file name." );
				return null;
			}

			MapDestroy();
			if( World.Instance != null )
				World.Instance.ClearAllCustomSerializationValues();
			serializationMode = mode;

			string levelName = GetLevelName( virtualFileName );
			LogicSystemManager.Init( LoadLogicAssembly( levelName ) );

			Type mapClass = FindMapClass();
			Map map = (Map)Entities.Instance.Create( Entities.Instance.GetTypeByClass( mapClass ), null );
			if( map == null )
			{
				LogicSystemManager.Shutdown();
				return null;
			}
			map.Name = levelName;
			map.SourceMapVirtualFileName = virtualFileName;

			LogicClass logicClass = LogicSystemManager.Instance.GetMapLogicClass( map );
			if( logicClass != null )
				map.LogicClass = logicClass;
			return map;
		}

		/// <summary>The folder of the map file: Maps\Level1\Map.map is Level1.</summary>
		static string GetLevelName( string virtualFileName )
		{
			string[] parts = virtualFileName.Split( new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries );
			if( parts.Length >= 2 )
				return parts[ parts.Length - 2 ];
			return Path.GetFileNameWithoutExtension( virtualFileName );
		}

		static Assembly LoadLogicAssembly( string levelName )
		{
			string fileName = "Maps_" + levelName + "_LogicSystemScripts.dll";
			string path = Path.Combine( Engine.FileSystem.VirtualFileSystem.ExecutableDirectoryPath, fileName );
			if( !File.Exists( path ) )
				return null;
			try
			{
				return AssemblyUtils.LoadAssemblyByRealFileName( path );
			}
			catch( Exception e )
			{
				Log.Error( "EntitySystemWorld: loading \"{0}\" failed: {1}", fileName, e.Message );
				return null;
			}
		}

		/// <summary>The Map subclass of the loaded assemblies (the game's map); Map itself when there is none.</summary>
		static Type FindMapClass()
		{
			Type found = FindMapSubclass();
			if( found == null )
			{
				Entities.LoadReferencedAssemblies();
				found = FindMapSubclass();
			}
			return found ?? typeof( Map );
		}

		static Type FindMapSubclass()
		{
			Type found = null;
			foreach( Type type in Entities.GetLoadedTypes() )
			{
				if( type.IsAbstract || type == typeof( Map ) || !typeof( Map ).IsAssignableFrom( type ) )
					continue;
				if( found == null || found.IsAssignableFrom( type ) )
					found = type;
			}
			return found;
		}

		/// <summary>
		/// Unloads the map's logic, then destroys every entity of the world, the map included: the
		/// scripts' handlers, which check LogicSystemManager.Instance, do not run while the map goes.
		/// </summary>
		public void MapDestroy()
		{
			LogicSystemManager.Shutdown();
			if( Entities.Instance != null )
				Entities.Instance.DestroyAll();
		}

		/// <summary>
		/// Writes the world to a TextBlock file: the map file name, the world's custom serialization
		/// values and each entity with its [FieldSerialize] fields.
		/// </summary>
		public bool WorldSave( string realFileName )
		{
			if( Map.Instance == null )
			{
				Log.Error( "EntitySystemWorld: WorldSave: no map is loaded." );
				return false;
			}
			try
			{
				TextBlock block = WorldSerializer.Save();
				string directory = Path.GetDirectoryName( Path.GetFullPath( realFileName ) );
				if( !Directory.Exists( directory ) )
					Directory.CreateDirectory( directory );
				File.WriteAllText( realFileName, block.DumpToString() );
				return true;
			}
			catch( Exception e )
			{
				Log.Error( "EntitySystemWorld: WorldSave: writing \"{0}\" failed: {1}", realFileName, e.Message );
				return false;
			}
		}

		/// <summary>Loads a world saved by WorldSave: its map, then the values and entities it holds.</summary>
		public bool WorldLoad( string realFileName )
		{
			TextBlock block = TextBlockUtils.LoadFromRealFile( realFileName );
			if( block == null )
			{
				Log.Error( "EntitySystemWorld: WorldLoad: cannot read \"{0}\".", realFileName );
				return false;
			}
			bool result = WorldSerializer.Load( this, block );
			ResetExecutedTime();
			return result;
		}
	}
}
