// Stand-in for the engine's entity registry: entities are created by type name, found by name,
// listed, and deleted. A type name is the name of an Entity class in one of the loaded assemblies,
// or a type declared in a data file under Types\ ("type <name> { class = <Entity class> }"); a
// name that is neither makes a plain map object of that type name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.Utils;

namespace Engine.EntitySystem
{
	public sealed class Entities
	{
		static Entities instance;

		readonly List<Entity> entities = new List<Entity>();
		readonly Dictionary<string, Entity> entitiesByName = new Dictionary<string, Entity>();
		readonly List<Entity> deletionQueue = new List<Entity>();
		readonly Dictionary<string, EntityType> types = new Dictionary<string, EntityType>( StringComparer.OrdinalIgnoreCase );
		Dictionary<string, string> declaredTypeClasses;
		long creationCounter;

		internal Entities()
		{
		}

		public static Entities Instance
		{
			get { return instance; }
		}

		internal static void Init()
		{
			instance = new Entities();
		}

		internal static void Shutdown()
		{
			instance = null;
		}

		/// <summary>Every live entity, in creation order.</summary>
		public IEnumerable<Entity> EntitiesCollection
		{
			get { return entities.AsReadOnly(); }
		}

		/// <summary>
		/// Creates an entity of the Entity class named typeName (found among the loaded assemblies) as
		/// a child of parent. It is not live until its PostCreate is called.
		/// </summary>
		public Entity Create( string typeName, Entity parent )
		{
			if( string.IsNullOrEmpty( typeName ) )
			{
				Log.Error( "Entities: Create: no entity type name." );
				return null;
			}
			EntityType type = GetTypeByName( typeName );
			if( type == null )
			{
				Log.Warning( "Entities: Create: entity type \"{0}\" is not defined; a plain map object is made.", typeName );
				type = GetTypeByClass( typeof( MapObject ), typeName );
			}
			return Create( type, parent );
		}

		internal Entity Create( EntityType type, Entity parent )
		{
			Entity entity;
			try
			{
				entity = (Entity)Activator.CreateInstance( type.ClassType, true );
			}
			catch( TargetInvocationException e )
			{
				Log.Error( "Entities: Create: creating \"{0}\" failed: {1}", type.Name, e.InnerException );
				return null;
			}
			entity.creationIndex = creationCounter++;
			entity.InitCreated( type, parent );
			entities.Add( entity );
			if( !string.IsNullOrEmpty( entity.Name ) && !entitiesByName.ContainsKey( entity.Name ) )
				entitiesByName[ entity.Name ] = entity;
			return entity;
		}

		/// <summary>The first live entity of the name, or null.</summary>
		public Entity GetByName( string name )
		{
			if( string.IsNullOrEmpty( name ) )
				return null;
			Entity entity;
			if( entitiesByName.TryGetValue( name, out entity ) )
				return entity;
			return null;
		}

		internal EntityType GetTypeByName( string typeName )
		{
			if( string.IsNullOrEmpty( typeName ) )
				return null;
			EntityType type;
			if( types.TryGetValue( typeName, out type ) )
				return type;

			Type classType = FindEntityClass( typeName );
			if( classType != null )
				type = new EntityType( classType.Name, classType );
			else
			{
				string className = GetDeclaredTypeClass( typeName );
				if( className == null )
					return null;
				classType = FindEntityClass( className );
				if( classType == null )
				{
					Log.Error( "Entities: entity type \"{0}\" is of class \"{1}\", which is not defined.", typeName, className );
					return null;
				}
				type = new EntityType( typeName, classType );
			}
			types[ typeName ] = type;
			return type;
		}

		/// <summary>The class of a type declared under Types\, or null.</summary>
		string GetDeclaredTypeClass( string typeName )
		{
			if( declaredTypeClasses == null )
				declaredTypeClasses = LoadTypeDeclarations();
			string className;
			if( declaredTypeClasses.TryGetValue( typeName, out className ) )
				return className;
			return null;
		}

		/// <summary>Reads the "type <name> { class = <class> }" blocks of the *.type files under Types\.</summary>
		static Dictionary<string, string> LoadTypeDeclarations()
		{
			Dictionary<string, string> classes = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );
			string directory = Path.Combine( VirtualFileSystem.ResourceDirectoryPath, "Types" );
			if( !Directory.Exists( directory ) )
				return classes;
			string[] files = Directory.GetFiles( directory, "*.type", SearchOption.AllDirectories );
			Array.Sort( files, StringComparer.OrdinalIgnoreCase );
			foreach( string file in files )
			{
				TextBlock block = TextBlockUtils.LoadFromRealFile( file );
				if( block == null )
					continue;
				foreach( TextBlock typeBlock in block.Children )
				{
					if( typeBlock.Name == "type" && typeBlock.Data != "" && typeBlock.IsAttributeExist( "class" ) )
						classes[ typeBlock.Data ] = typeBlock.GetAttribute( "class" );
				}
			}
			return classes;
		}

		/// <summary>The type of the name made by the class (a type of data: declared, or a plain map object).</summary>
		internal EntityType GetTypeByClass( Type classType, string typeName )
		{
			EntityType type;
			if( types.TryGetValue( typeName, out type ) && type.ClassType == classType )
				return type;
			type = new EntityType( typeName, classType );
			types[ typeName ] = type;
			return type;
		}

		internal EntityType GetTypeByClass( Type classType )
		{
			EntityType type;
			if( types.TryGetValue( classType.Name, out type ) && type.ClassType == classType )
				return type;
			type = new EntityType( classType.Name, classType );
			types[ classType.Name ] = type;
			return type;
		}

		static Type FindEntityClass( string typeName )
		{
			Type found = FindEntityClassInLoadedAssemblies( typeName );
			if( found != null )
				return found;

			//assemblies that the program references are loaded only when first used
			LoadReferencedAssemblies();
			return FindEntityClassInLoadedAssemblies( typeName );
		}

		static Type FindEntityClassInLoadedAssemblies( string typeName )
		{
			Type ignoreCase = null;
			foreach( Type type in GetLoadedTypes() )
			{
				if( type.IsAbstract || !typeof( Entity ).IsAssignableFrom( type ) )
					continue;
				if( type.Name == typeName )
					return type;
				if( ignoreCase == null && string.Equals( type.Name, typeName, StringComparison.OrdinalIgnoreCase ) )
					ignoreCase = type;
			}
			return ignoreCase;
		}

		internal static IEnumerable<Type> GetLoadedTypes()
		{
			foreach( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( assembly.IsDynamic )
					continue;
				foreach( Type type in GetTypes( assembly ) )
					yield return type;
			}
		}

		internal static Type[] GetTypes( Assembly assembly )
		{
			try
			{
				return assembly.GetTypes();
			}
			catch( ReflectionTypeLoadException e )
			{
				return Array.FindAll( e.Types, t => t != null );
			}
			catch( Exception )
			{
				return new Type[ 0 ];
			}
		}

		internal static void LoadReferencedAssemblies()
		{
			Dictionary<string, bool> loaded = new Dictionary<string, bool>( StringComparer.OrdinalIgnoreCase );
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach( Assembly assembly in assemblies )
				loaded[ assembly.GetName().Name ] = true;
			foreach( Assembly assembly in assemblies )
			{
				if( assembly.IsDynamic )
					continue;
				foreach( AssemblyName reference in assembly.GetReferencedAssemblies() )
				{
					if( loaded.ContainsKey( reference.Name ) )
						continue;
					loaded[ reference.Name ] = true;
					try
					{
						Assembly.Load( reference );
					}
					catch( Exception )
					{
					}
				}
			}
		}

		internal void OnEntityRenamed( Entity entity, string oldName )
		{
			Entity current;
			if( !string.IsNullOrEmpty( oldName ) && entitiesByName.TryGetValue( oldName, out current ) && current == entity )
			{
				entitiesByName.Remove( oldName );
				Entity other = FindFirstByName( oldName, entity );
				if( other != null )
					entitiesByName[ oldName ] = other;
			}
			if( !string.IsNullOrEmpty( entity.Name ) && entities.Contains( entity ) )
			{
				if( !entitiesByName.TryGetValue( entity.Name, out current ) || current.creationIndex > entity.creationIndex )
					entitiesByName[ entity.Name ] = entity;
			}
		}

		internal void OnEntityDestroyed( Entity entity )
		{
			entities.Remove( entity );
			deletionQueue.Remove( entity );
			Entity current;
			if( !string.IsNullOrEmpty( entity.Name ) && entitiesByName.TryGetValue( entity.Name, out current ) && current == entity )
			{
				entitiesByName.Remove( entity.Name );
				Entity other = FindFirstByName( entity.Name, entity );
				if( other != null )
					entitiesByName[ entity.Name ] = other;
			}
		}

		Entity FindFirstByName( string name, Entity except )
		{
			foreach( Entity entity in entities )
			{
				if( entity != except && entity.Name == name )
					return entity;
			}
			return null;
		}

		internal void AddToDeletionQueue( Entity entity )
		{
			if( !deletionQueue.Contains( entity ) )
				deletionQueue.Add( entity );
		}

		internal void DeleteEntitiesQueuedForDeletion()
		{
			while( deletionQueue.Count != 0 )
			{
				Entity entity = deletionQueue[ 0 ];
				deletionQueue.RemoveAt( 0 );
				entity.Destroy();
			}
		}

		/// <summary>A copy of the live entities, in creation order, safe to walk while entities come and go.</summary>
		internal List<Entity> GetSnapshot()
		{
			return new List<Entity>( entities );
		}

		/// <summary>Destroys every entity: those without a parent, and so their children.</summary>
		internal void DestroyAll()
		{
			for( int n = entities.Count - 1; n >= 0; n-- )
			{
				if( n >= entities.Count )
					continue;
				Entity entity = entities[ n ];
				if( entity.Parent == null || entity.Parent.IsDestroyed )
					entity.Destroy();
			}
			while( entities.Count != 0 )
				entities[ entities.Count - 1 ].Destroy();
			deletionQueue.Clear();
			entitiesByName.Clear();
		}
	}
}
