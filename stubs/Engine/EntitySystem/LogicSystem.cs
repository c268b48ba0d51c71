// Stand-in for the engine's logic system: the level scripts of a map are built into one assembly
// (Bin/Maps_<Level>_LogicSystemScripts.dll). Each script class derives from LogicEntityObject and is
// constructed with the entity it drives; LogicSystemManager finds such a class by name in the
// loaded map's assembly, and an entity whose LogicClass is set gets an instance at PostCreate.
// A logic class may also have designer methods: sequences made in the map editor and kept in the
// map file. There are no map files here, so no logic class has one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Engine.EntitySystem.LogicSystem;
using Engine.Utils;

namespace Engine.EntitySystem.LogicSystem
{
	public class LogicEntityObject
	{
		readonly Entity owner;

		public LogicEntityObject( Entity owner )
		{
			this.owner = owner;
		}

		public Entity Owner
		{
			get { return owner; }
		}

		/// <summary>Seconds of one entity tick, as Entity.TickDelta.</summary>
		public static float TickDelta
		{
			get { return Entity.TickDelta; }
		}
	}

	/// <summary>A method of a logic class made in the map editor and kept in the map file.</summary>
	public sealed class LogicDesignerMethod
	{
		LogicDesignerMethod()
		{
		}

		public void Execute( LogicEntityObject thisObject, params object[] parameters )
		{
		}
	}
}

namespace Engine.EntitySystem
{
	/// <summary>A logic class of the loaded map: a LogicEntityObject subclass of its assembly.</summary>
	public sealed class LogicClass
	{
		readonly Type classType;

		internal LogicClass( Type classType )
		{
			this.classType = classType;
		}

		internal string Name
		{
			get { return classType.Name; }
		}

		internal Type ClassType
		{
			get { return classType; }
		}

		/// <summary>The designer method of the name that the map file gives this class: none, as there are no map files.</summary>
		public LogicDesignerMethod GetMethodByName( string name )
		{
			return null;
		}

		/// <summary>Makes an instance for the entity through the constructor that takes it.</summary>
		internal LogicEntityObject CreateObject( Entity entity )
		{
			foreach( ConstructorInfo constructor in classType.GetConstructors( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) )
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				if( parameters.Length != 1 || !parameters[ 0 ].ParameterType.IsInstanceOfType( entity ) )
					continue;
				try
				{
					return (LogicEntityObject)constructor.Invoke( new object[] { entity } );
				}
				catch( TargetInvocationException e )
				{
					Log.Error( "LogicSystem: creating logic object \"{0}\" for \"{1}\" failed: {2}", Name, entity.Name, e.InnerException );
					return null;
				}
			}
			Log.Error( "LogicSystem: logic class \"{0}\" has no constructor that takes \"{1}\" ({2}).", Name, entity.Name, entity.GetType().Name );
			return null;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>The logic classes of one assembly, found by name.</summary>
	public sealed class LogicClassManager
	{
		readonly List<LogicClass> classes = new List<LogicClass>();

		internal LogicClassManager( Assembly assembly )
		{
			if( assembly == null )
				return;
			foreach( Type type in Entities.GetTypes( assembly ) )
			{
				if( !type.IsAbstract && typeof( LogicEntityObject ).IsAssignableFrom( type ) )
					classes.Add( new LogicClass( type ) );
			}
		}

		public LogicClass GetByName( string name )
		{
			LogicClass ignoreCase = null;
			foreach( LogicClass logicClass in classes )
			{
				if( logicClass.Name == name )
					return logicClass;
				if( ignoreCase == null && string.Equals( logicClass.Name, name, StringComparison.OrdinalIgnoreCase ) )
					ignoreCase = logicClass;
			}
			return ignoreCase;
		}

		internal IList<LogicClass> Classes
		{
			get { return classes.AsReadOnly(); }
		}
	}

	/// <summary>The logic system of the loaded map; it exists while a map is loaded.</summary>
	public sealed class LogicSystemManager
	{
		static LogicSystemManager instance;

		readonly Assembly assembly;
		readonly LogicClassManager mapClassManager;

		LogicSystemManager( Assembly assembly )
		{
			this.assembly = assembly;
			mapClassManager = new LogicClassManager( assembly );
		}

		public static LogicSystemManager Instance
		{
			get { return instance; }
		}

		/// <summary>The logic classes of the loaded map's logic assembly.</summary>
		public LogicClassManager MapClassManager
		{
			get { return mapClassManager; }
		}

		internal Assembly Assembly
		{
			get { return assembly; }
		}

		internal static void Init( Assembly assembly )
		{
			instance = new LogicSystemManager( assembly );
		}

		internal static void Shutdown()
		{
			instance = null;
		}

		/// <summary>
		/// The map's logic class: the logic class whose constructor takes the map's own type (a Map
		/// subclass that the map is an instance of).
		/// </summary>
		internal LogicClass GetMapLogicClass( Entity map )
		{
			foreach( LogicClass logicClass in mapClassManager.Classes )
			{
				foreach( ConstructorInfo constructor in logicClass.ClassType.GetConstructors() )
				{
					ParameterInfo[] parameters = constructor.GetParameters();
					if( parameters.Length != 1 )
						continue;
					Type parameterType = parameters[ 0 ].ParameterType;
					if( typeof( Engine.MapSystem.Map ).IsAssignableFrom( parameterType ) && parameterType.IsInstanceOfType( map ) )
						return logicClass;
				}
			}
			return null;
		}
	}
}
