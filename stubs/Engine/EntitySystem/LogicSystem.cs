// Stand-in for the engine's logic system: the level scripts of a map are built into one assembly
// (Bin/Maps_<Level>_LogicSystemScripts.dll). Each script class derives from LogicEntityObject and is
// constructed with the entity it drives; LogicSystemManager finds such a class by name in the
// loaded map's assembly, and an entity whose LogicClass is set gets an instance at PostCreate.
// A logic class may also have designer methods: sequences made in the map editor and kept in the
// map file (its "logicSystem" block), each a list of steps that call the script class's methods
// and wait; they run on the world's entity ticks.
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

	/// <summary>
	/// A method of a logic class made in the map editor: steps that call methods of the script
	/// object it runs on (by name, without arguments) and waits between them, in seconds of the
	/// world's entity ticks.
	/// </summary>
	public sealed class LogicDesignerMethod
	{
		internal struct Step
		{
			public string CallMethod;
			public float WaitTime;
		}

		readonly string name;
		readonly List<Step> steps = new List<Step>();

		internal LogicDesignerMethod( string name )
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		internal void AddCall( string methodName )
		{
			Step step = new Step();
			step.CallMethod = methodName;
			steps.Add( step );
		}

		internal void AddWait( float seconds )
		{
			Step step = new Step();
			step.WaitTime = seconds;
			steps.Add( step );
		}

		internal IList<Step> Steps
		{
			get { return steps.AsReadOnly(); }
		}

		/// <summary>
		/// Runs the method on the script object: the steps up to the first wait at once, the rest on
		/// the following entity ticks. The run stops when the map is unloaded or the object's entity
		/// is destroyed. The designer methods of the maps take no parameters.
		/// </summary>
		public void Execute( LogicEntityObject thisObject, params object[] parameters )
		{
			if( thisObject == null )
				throw new ArgumentNullException( "thisObject" );
			LogicSystemManager manager = LogicSystemManager.Instance;
			if( manager == null )
				return;
			manager.StartDesignerMethod( new LogicDesignerMethodRun( this, thisObject ) );
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>One running designer method: the step it is at and the time it still waits.</summary>
	sealed class LogicDesignerMethodRun
	{
		readonly LogicDesignerMethod method;
		readonly LogicEntityObject thisObject;
		int stepIndex;
		float waitTime;

		public LogicDesignerMethodRun( LogicDesignerMethod method, LogicEntityObject thisObject )
		{
			this.method = method;
			this.thisObject = thisObject;
		}

		bool IsOwnerGone
		{
			get { return thisObject.Owner != null && thisObject.Owner.IsDestroyed; }
		}

		/// <summary>Runs the steps that are due after the elapsed time; false when the run is over.</summary>
		public bool Run( float elapsed )
		{
			waitTime -= elapsed;
			IList<LogicDesignerMethod.Step> steps = method.Steps;
			while( waitTime <= 0 )
			{
				if( stepIndex >= steps.Count || IsOwnerGone )
					return false;
				LogicDesignerMethod.Step step = steps[ stepIndex++ ];
				if( step.CallMethod != null )
					Call( step.CallMethod );
				else
					waitTime += step.WaitTime;
			}
			return true;
		}

		void Call( string methodName )
		{
			MethodInfo methodInfo = thisObject.GetType().GetMethod( methodName,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null );
			if( methodInfo == null )
			{
				Log.Warning( "LogicSystem: designer method \"{0}\": \"{1}\" has no method \"{2}\" without parameters.",
					method.Name, thisObject.GetType().Name, methodName );
				return;
			}
			try
			{
				methodInfo.Invoke( thisObject, null );
			}
			catch( TargetInvocationException e )
			{
				Log.Error( "LogicSystem: designer method \"{0}\": calling \"{1}\" failed: {2}", method.Name, methodName, e.InnerException );
			}
		}
	}
}

namespace Engine.EntitySystem
{
	/// <summary>A logic class of the loaded map: a LogicEntityObject subclass of its assembly.</summary>
	public sealed class LogicClass
	{
		readonly Type classType;
		readonly Dictionary<string, LogicDesignerMethod> designerMethods = new Dictionary<string, LogicDesignerMethod>();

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

		/// <summary>The designer method of the name that the map file gives this class, or null.</summary>
		public LogicDesignerMethod GetMethodByName( string name )
		{
			LogicDesignerMethod method;
			if( name != null && designerMethods.TryGetValue( name, out method ) )
				return method;
			return null;
		}

		internal void AddDesignerMethod( LogicDesignerMethod method )
		{
			designerMethods[ method.Name ] = method;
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
		readonly List<LogicDesignerMethodRun> designerMethodRuns = new List<LogicDesignerMethodRun>();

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
		/// Reads the designer methods of the map's logic classes from the map file's "logicSystem"
		/// block: "class <name> { method <name> { call <method> {} wait <seconds> {} ... } }".
		/// </summary>
		internal void LoadDesignerMethods( TextBlock mapBlock )
		{
			TextBlock logicSystemBlock = mapBlock != null ? mapBlock.FindChild( "logicSystem" ) : null;
			if( logicSystemBlock == null )
				return;
			foreach( TextBlock classBlock in logicSystemBlock.Children )
			{
				if( classBlock.Name != "class" )
					continue;
				LogicClass logicClass = mapClassManager.GetByName( classBlock.Data );
				if( logicClass == null )
				{
					Log.Warning( "LogicSystem: the map file names the logic class \"{0}\", which the map's scripts do not have.", classBlock.Data );
					continue;
				}
				foreach( TextBlock methodBlock in classBlock.Children )
				{
					if( methodBlock.Name != "method" )
						continue;
					LogicDesignerMethod method = new LogicDesignerMethod( methodBlock.Data );
					foreach( TextBlock stepBlock in methodBlock.Children )
					{
						float seconds;
						if( stepBlock.Name == "call" )
							method.AddCall( stepBlock.Data );
						else if( stepBlock.Name == "wait" && float.TryParse( stepBlock.Data, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds ) )
							method.AddWait( seconds );
						else
							Log.Warning( "LogicSystem: designer method \"{0}.{1}\": unknown step \"{2} {3}\".", classBlock.Data, methodBlock.Data, stepBlock.Name, stepBlock.Data );
					}
					logicClass.AddDesignerMethod( method );
				}
			}
		}

		internal void StartDesignerMethod( LogicDesignerMethodRun run )
		{
			if( run.Run( 0 ) )
				designerMethodRuns.Add( run );
		}

		/// <summary>Called by the world each entity tick: goes on with the running designer methods.</summary>
		internal void TickDesignerMethods()
		{
			foreach( LogicDesignerMethodRun run in designerMethodRuns.ToArray() )
			{
				if( instance != this )
					return;
				if( !run.Run( Entity.TickDelta ) )
					designerMethodRuns.Remove( run );
			}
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
