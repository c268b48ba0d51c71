using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.CompilerServices;
using Engine.Utils;
using Engine.MathEx;
using Bugs;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines a class representing the physical world.
	/// </summary>
	public abstract class PhysicsWorld
	{
		static PhysicsWorld instance;
		string driverAssemblyFileName;

		////Bodies
		internal LinkedList<Body> bodies = new LinkedList<Body>();
		internal LinkedList<Joint> joints = new LinkedList<Joint>();
		internal LinkedList<Motor> motors = new LinkedList<Motor>();
		internal List<Body> disposingBodies = new List<Body>();
		internal List<Joint> disposingJoints = new List<Joint>();
		internal List<Motor> disposingMotors = new List<Motor>();

		////time
		float stepSize;
		float stepsTime;
		internal bool insideSimulation;

		////gravity
		Vec3 gravity;

		////debug render color
		internal bool useFixedRenderColor;
		internal ColorValue fixedRenderColor;

		////maximal angular velocity
		float maxAngularVelocity = 100;

		////contact group settings
		Dictionary<string, MaterialData> materialsData = new Dictionary<string, MaterialData>();
		uint[] contactGroups = new uint[32];
		List<string> contactGroupsNames = new List<string>();
		int noContactGroup;
		int defaultDynamicContactGroup;

		////solver settings
		int maxIterationCount = 10;

		//hardwareAccelerated
		bool hardwareAccelerated;

		/// <summary>
		/// Represents the method that handles the <see cref="PostStep"/> event.
		/// </summary>
		public delegate void PostStepDelegate();
		/// <summary>
		/// Occurs when step is simulated.
		/// </summary>
		public event PostStepDelegate PostStep;

		/// <summary>
		/// Called after need package loaded.
		/// </summary>
		/// <returns>true if all ok.</returns>
		protected abstract bool OnInitLibrary( bool allowHardwareAcceleration, bool editor );

		/// <summary>
		/// Called before need package unloaded.
		/// </summary>
		protected abstract void OnShutdownLibrary();

		/// <summary>
		/// Called when need apply gravity.
		/// </summary>
		protected abstract void OnSetGravity();

		/// <summary>
		/// Performs a RayCast.
		/// </summary>
		/// <param name="ray">A ray to cast.</param>
		public abstract RayCastResult RayCast( Ray ray, int contactGroup );

		/// <summary>
		/// Performs a RayCast. Works as RayCast but return all intersections of ray with bodys.
		/// </summary>
		/// <param name="ray">The ray to cast.</param>
		/// <returns>Result.</returns>
		public abstract RayCastResult[] RayCastPiercing( Ray ray, int contactGroup );

		public abstract Body[] VolumeCast( Bounds bounds, int contactGroup );
		public abstract Body[] VolumeCast( Box box, int contactGroup );
		public abstract Body[] VolumeCast( Sphere sphere, int contactGroup );
		public abstract Body[] VolumeCast( Capsule capsule, int contactGroup );

		//creating

		/// <summary>
		/// Gets the driver name.
		/// </summary>
		public abstract string DriverName { get; }

		/// <summary>
		/// Creates a new body.
		/// </summary>
		/// <returns>The body.</returns>
		public abstract Body CreateBody();

		/// <summary>
		/// Allows to check that custom shape type is realized by the driver.
		/// </summary>
		public abstract bool IsCustomShapeRealized( Shape.Type shapeType );

		/// <summary>
		/// Allows to check that custom joint type is realized by the driver.
		/// </summary>
		public abstract bool IsCustomJointRealized( Joint.Type jointType );
		
		protected internal abstract Shape OnCreateCustomShape( Shape.Type shapeType, Body body );

		/// <summary>
		/// Creates a new body as a hinge joint.
		/// </summary>
		/// <param name="body1">The body1.</param>
		/// <param name="body2">The body2.</param>
		/// <returns>The hinge joint.</returns>
		public abstract HingeJoint CreateHingeJoint( Body body1, Body body2 );

		/// <summary>
		/// Creates a new body as a universal joint.
		/// </summary>
		/// <param name="body1">The body1.</param>
		/// <param name="body2">The body2.</param>
		/// <returns>The universal joint.</returns>
		public abstract UniversalJoint CreateUniversalJoint( Body body1, Body body2 );

		/// <summary>
		/// Creates a new body as a hinge 2 joint.
		/// </summary>
		/// <param name="body1">The body1.</param>
		/// <param name="body2">The body2.</param>
		/// <returns>The hinge 2 joint.</returns>
		public abstract Hinge2Joint CreateHinge2Joint( Body body1, Body body2 );

		/// <summary>
		/// Creates a new body as a ball joint.
		/// </summary>
		/// <param name="body1">The body1.</param>
		/// <param name="body2">The body2.</param>
		/// <returns>The ball joint.</returns>
		public abstract BallJoint CreateBallJoint( Body body1, Body body2 );

		/// <summary>
		/// Creates a new body as a slider joint.
		/// </summary>
		/// <param name="body1">The body1.</param>
		/// <param name="body2">The body2.</param>
		/// <returns>The slider joint.</returns>
		public abstract SliderJoint CreateSliderJoint( Body body1, Body body2 );

		/// <summary>
		/// Creates a new body as a fixed joint.
		/// </summary>
		/// <param name="body1">The body1.</param>
		/// <param name="body2">The body2.</param>
		/// <returns>The fixed joint.</returns>
		public abstract FixedJoint CreateFixedJoint( Body body1, Body body2 );

		public abstract Joint CreateCustomJoint( Joint.Type jointType, Body body1, Body body2 );

		/// <summary>
		/// Called when the library needs to calculate one simulation step.
		/// </summary>
		protected abstract void OnLibrarySimulationStep();

		protected PhysicsWorld()
		{
		}

		/// <summary>
		/// Initializes the <see cref="PhysicsWorld"/>.
		/// </summary>
		public static bool Init( string physicsDriverAssemblyFileName, bool allowHardwareAcceleration, bool editor )
		{
			// Only one world can exist at a time; Shutdown must be called before Init can be
			// called again.
			if( instance != null )
				throw new Exception( "PhysicsWorld.Instance already created" );

			instance = LoadPhysicsWorldInstanceByDriverAssemblyFileName( physicsDriverAssemblyFileName );
			if( instance == null )
				return false;
			instance.driverAssemblyFileName = physicsDriverAssemblyFileName;

			// If driver init fails, Shutdown2 still runs, so OnShutdownLibrary is called even when
			// OnInitLibrary returned false.
			if( !instance.Init( allowHardwareAcceleration, editor ) )
			{
				Shutdown();
				return false;
			}
			return true;
		}

		public static void Shutdown()
		{
			if( instance != null )
			{
				instance.Shutdown2();
				instance = null;
			}
		}

		public static PhysicsWorld Instance
		{
			get { return instance; }
		}

		static PhysicsWorld LoadPhysicsWorldInstanceByDriverAssemblyFileName(
			string driverAssemblyFileName )
		{
			// The config is only checked to exist here; a missing file stops the driver from
			// loading at all.
			TextBlock block = TextBlockUtils.LoadFromVirtualFile(
				"Definitions/PhysicsSystem.config" );
			if( block == null )
				return null;

			try
			{
				//get assembly
				Assembly assembly = AssemblyUtils.LoadAssemblyByRealFileName(
					driverAssemblyFileName );

				//get assembly PhysicsWorld type
				Type type = null;
				foreach( Type t in assembly.GetTypes() )
				{
					// Only a direct subclass matches. A driver type that derives from another
					// PhysicsWorld subclass is not found, and the first match in GetTypes order is
					// used.
					if( t.BaseType == typeof( PhysicsWorld ) )
					{
						type = t;
						break;
					}
				}
				if( type == null )
				{
					Log.Fatal( "PhysicsSystem: No PhysicsWorld type based class in " +
						"assembly \"{0}\".", assembly.FullName );
					return null;
				}

				//create instance
				ConstructorInfo constructor = type.GetConstructor(
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null,
					new Type[ 0 ], null );
				// If there is no parameterless constructor, constructor is null and the call
				// throws. The catch below logs that as a load failure.
				PhysicsWorld instance = (PhysicsWorld)constructor.Invoke( null );

				return instance;
			}
			catch( Exception e )
			{
				Log.Fatal( "PhysicsSystem: Load assembly failed \"{0}\" ({1})",
					driverAssemblyFileName, e.Message );
			}

			return null;
		}

		bool Init( bool allowHardwareAcceleration, bool editor )
		{
			//call library specific implementation of init.
			if( !OnInitLibrary( allowHardwareAcceleration, editor ) )
				return false;

			//get config
			TextBlock block = TextBlockUtils.LoadFromVirtualFile(
				"Definitions/PhysicsSystem.config" );

			//set StepsPerSecond
			float stepsPerSecond = 90;
			if( block != null )
				stepsPerSecond = float.Parse( block.GetAttribute( "stepsPerSecond",
					stepsPerSecond.ToString() ) );
			StepSize = 1.0f / stepsPerSecond;

			//set Gravity
			Gravity = new Vec3( 0, 0, -9.81f );

			//maxAngularVelocity
			float maxAngularVelocity = MaxAngularVelocity;
			if( block != null )
				maxAngularVelocity = float.Parse( block.GetAttribute( "maxAngularVelocity",
					maxAngularVelocity.ToString() ) );
			MaxAngularVelocity = maxAngularVelocity;

			//create contact groups
			for( int n = 0; n < 32; n++ )
				contactGroupsNames.Add( "" );

			//materials
			if( block != null )
			{
				TextBlock materialsBlock = block.FindChild( "materials" );
				if( materialsBlock != null && materialsBlock.Children.Count != 0 )
				{
					foreach( TextBlock m in materialsBlock.Children )
					{
						MaterialData data = new MaterialData();
						data.name = m.Data;

						if( m.IsAttributeExist( "defaultHardness" ) )
							data.defaultHardness = float.Parse(
								m.GetAttribute( "defaultHardness" ) );

						if( m.IsAttributeExist( "defaultStaticFriction" ) )
							data.defaultStaticFriction = float.Parse(
								m.GetAttribute( "defaultStaticFriction" ) );

						if( m.IsAttributeExist( "defaultDynamicFriction" ) )
							data.defaultDynamicFriction = float.Parse(
								m.GetAttribute( "defaultDynamicFriction" ) );

						if( m.IsAttributeExist( "defaultBounciness" ) )
							data.defaultBounciness = float.Parse(
								m.GetAttribute( "defaultBounciness" ) );

						if( m.IsAttributeExist( "defaultDensity" ) )
							data.defaultDensity = float.Parse(
								m.GetAttribute( "defaultDensity" ) );

						// Add throws on a duplicate material name, and that fails Init.
						materialsData.Add( data.name, data );
					}
				}
				else
					Log.Error( "PhysicsSystem: Definitions/PhysicsSystem.config: " +
						"Materials not defined." );
			}

			PhysicsModelManager.Init();
			BodyFlagsManager.Init();

			Log.InvisibleInfo( string.Format( "Physics system is initialized (Driver: {0})",
				DriverName ) );
			PhysicsSystemComponents.Init();

			return true;
		}

		void Shutdown2()
		{
			//check that all motors possible joints is released
			if( motors.Count != 0 )
				Log.Fatal( "PhysicsWorld: Shutdown: Not all motors are removed." );
			if( joints.Count != 0 )
				Log.Fatal( "PhysicsWorld: Shutdown: Not all joints are removed." );

			//check bodies count
			if( bodies.Count != 0 )
				Log.Fatal( "PhysicsWorld: Shutdown: Not all bodies are removed." );

			//destroy not used  mesh geometries
			DestroyNotUsedMeshGeometries();

			//check scaled mesh geometries count
			if( scaledMeshGeometries.Count != 0 )
				Log.Fatal(
					"PhysicsWorld: Shutdown: scaledMeshGeometries.Count != 0." );

			//check mesh geometries count
			if( meshGeometries.Count != 0 )
				Log.Fatal(
					"PhysicsWorld: Shutdown: meshGeometries.Count != 0." );

			PhysicsModelManager.Shutdown();

			//call library specific implementation of shutdown.
			OnShutdownLibrary();
		}

		/// <summary>
		/// Gets or sets size of the engine step for the library.
		/// </summary>
		public virtual float StepSize
		{
			get { return stepSize; }
			set { stepSize = value; }
		}

		/// <summary>
		/// Gets or sets the gravity acceleration.
		/// </summary>
		public Vec3 Gravity
		{
			get { return gravity; }
			set
			{
				gravity = value;
				OnSetGravity();
			}
		}

		/// <summary>
		/// Performs one simulation step.
		/// </summary>
		/// <param name="delta">Elapsed time from last frame.</param>
		public void Simulate( float delta )
		{
			//reset old position and rotation
			foreach( Body body in bodies )
			{
				// A body that sleeps still copies its current pose while
				// sleepingStepsAfterLastPositionSet is above zero. That way a position set by hand
				// while it sleeps also reaches OldPosition, which interpolation reads, for that
				// many frames.
				int sleepingSteps = body.sleepingStepsAfterLastPositionSet;
				if( !body.Sleeping || sleepingSteps != 0 )
				{
					if( sleepingSteps != 0 )
						body.sleepingStepsAfterLastPositionSet--;

					body.OldPosition = body.Position;
					body.OldRotation = body.Rotation;
				}
			}

			//simulate
			stepsTime += delta;
			// This is a fixed-step accumulator. A long frame runs several whole steps in one call,
			// and a short one may run none.
			while( stepsTime >= StepSize )
			{
				//apply motors
				foreach( Motor motor in motors )
				{
					if( motor.Enabled )
						motor.OnUpdate();
				}

				//save velocity before the step
				foreach( Body body in bodies )
				{
					// The velocity before the step is saved for each body before the driver
					// changes it, so that code after the step can compare the two.
					body.lastStepLinearVelocity = body.LinearVelocity;
					body.lastStepAngularVelocity = body.AngularVelocity;
					body.ProcessForces( StepSize );
				}

				//calculate step
				OnLibrarySimulationStep();
				// The flag is set only after the driver step returns and stays set while joints
				// break and events are sent. Disposals asked for in that window are meant to wait
				// in the disposing lists until the step's cleanup runs.
				insideSimulation = true;

				//joints breakable
				foreach( Joint joint in joints )
				{
					// Break checks run only for joints that have a force or torque limit. A joint
					// that is already broken is never broken a second time.
					if( joint.BreakMaxForce != 0 || joint.BreakMaxTorque != 0 )
					{
						if( !joint.Broken && joint.OnUpdateBreakState() )
							joint.MarkBroken();
					}
				}

				//process arrays of events
				for( int n = 0; n < collisionEventCount; n++ )
				{
					// Events are taken from the buffer by index and only up to
					// collisionEventCount; slots past the count hold stale or default events from
					// earlier steps and must never be read.
					CollisionEvent ev = collisionEvents[ n ];

					Shape shape1 = ev.ThisShape;
					Shape shape2 = ev.OtherShape;
					Body thisBody = shape1.Body;
					Body otherBody = shape2.Body;

					// Both bodies are checked on their own, so one contact can reach two handlers,
					// once from each side. A body disposed earlier in this same step gets no more
					// events.
					if( !thisBody.IsDisposed && thisBody.IsCollisionEventSpecified() )
						thisBody.RaiseCollisionEvent( ref ev );

					if( !otherBody.IsDisposed && otherBody.IsCollisionEventSpecified() )
					{
						//swap
						Shape vol = ev.thisShape;
						ev.thisShape = ev.otherShape;
						ev.otherShape = vol;

						otherBody.RaiseCollisionEvent( ref ev );
					}
				}
				collisionEventCount = 0;

				// Every 200 steps the buffer is checked. If it grew past 1000 slots it drops back
				// to 256, so one burst of contacts does not keep a large array for good.
				collisionEventsShrinkCounter--;
				if( collisionEventsShrinkCounter <= 0 )
				{
					collisionEventsShrinkCounter = 200;
					if( collisionEvents.Length > 1000 )
						collisionEvents = new CollisionEvent[ 256 ];

					// Old slots are overwritten with fresh events so they hold no Shape references
					// from past steps.
					for( int n = 0; n < collisionEvents.Length; n++ )
						collisionEvents[ n ] = new CollisionEvent();
				}

				//after simulation
				insideSimulation = false;

				//destroy motors from the not simulated state
				foreach( Motor motor in disposingMotors )
					motors.Remove( motor._node );
				disposingMotors.Clear();

				//destroy joints from the not simulated state
				foreach( Joint joint in disposingJoints )
					joints.Remove( joint._node );
				disposingJoints.Clear();

				//destroy bodies from the not simulated state
				foreach( Body body in disposingBodies )
					bodies.Remove( body.levelNode );
				disposingBodies.Clear();

				if( PostStep != null )
					PostStep();

				// The leftover time carries over to the next call. Example: with StepSize 1/90 and
				// delta 0.025, the loop runs twice and keeps about 0.0028 for the next frame. A
				// delta of zero runs no step.
				stepsTime -= StepSize;
			}
		}

		/// <summary>
		/// Renders debug geometry to the specified <see cref="Engine.Utils.DebugGeometry"/>.
		/// </summary>
		/// <param name="debugGeometry">The <see cref="Engine.Utils.DebugGeometry"/>.</param>
		/// <param name="renderStatic">Is drawing static objects.</param>
		/// <param name="renderDynamic">Is drawing dynamic objects.</param>
		/// <param name="timeInterpolate">Time interpolation.</param>
		/// <param name="alpha">Alpha level of the color representation.</param>
		/// <param name="simpleGeometry">Should provided simple geometry only.</param>
		public void DebugRender( DebugGeometry debugGeometry, bool renderStatic,
			bool renderDynamic, float timeInterpolate, float alpha, bool simpleGeometry )
		{
			if( !renderStatic && !renderDynamic )
				return;

			foreach( Body body in bodies )
			{
				// && binds tighter than ||, so each body is drawn when its static or dynamic kind
				// is enabled.
				if( body.Static && renderStatic != false || !body.Static && renderDynamic != false )
					body.DebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );
			}

			// Joints are drawn only with dynamic objects.
			if( renderDynamic )
			{
				foreach( Joint joint in joints )
					joint.DebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );
			}
		}

		public PhysicsModel LoadPhysicsModel( string fileName )
		{
			//load declaration
			PhysicsModel model = PhysicsModelManager.Instance.Load( fileName );
			if( model == null )
				return null;

			//create instance
			PhysicsModel newModel = new PhysicsModel();
			newModel.modelDeclaration = model;

			//setup new instance
			newModel.InternalCopyDataFrom( model );

			return newModel;
		}

		public void DestroyAllCachedPhysicsModelDeclarations()
		{
			PhysicsModelManager.Instance.DisposeAll();
		}

		public void DestroyCachedPhysicsModelDeclaration( string fileName )
		{
			PhysicsModelManager.Instance.Remove( fileName );
		}

		/// <summary>
		/// Sets the specified color for all renderings in debug visualization.
		/// </summary>
		/// <param name="color">The color.</param>
		public void SetForceDebugRenderColor( ColorValue color )
		{
			useFixedRenderColor = true;
			fixedRenderColor = color;
		}

		/// <summary>
		/// Disables using a special color for debug visualization.
		/// </summary>
		public void ResetForceDebugRenderColor()
		{
			useFixedRenderColor = false;
		}

		/// <summary>
		/// Gets the driver DLL file name.
		/// </summary>
		public string DriverAssemblyFileName
		{
			get { return driverAssemblyFileName; }
		}

		//contact группы

		/// <summary>
		/// Gets the index of the contact groups with a specified name.
		/// </summary>
		/// <param name="name">The name of the contact group.</param>
		/// <returns>The index of the contact group.</returns>
		public int GetContactGroupByName( string name )
		{
			for( int n = 0; n < contactGroupsNames.Count; n++ )
			{
				if( string.Compare( contactGroupsNames[ n ], name, true ) == 0 )
					return n;
			}
			return -1;
		}

		/// <summary>
		/// Gets the name of the contact group.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The name of the contact group.</returns>
		public string GetContactGroupName( int index )
		{
			if( index < 0 || index >= contactGroupsNames.Count )
				return "";
			return contactGroupsNames[ index ];
		}

		/// <summary>
		/// Sets the name of the specified contact group.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="name">The name.</param>
		public void SetContactGroupName( int group, string name )
		{
			if( group < 0 || group >= 32 )
				Log.Fatal( "PhysicsWorld: SetContactGroupName: group < 0 || group >= 32." );

			contactGroupsNames[ group ] = name;
		}

		/// <summary>
		/// Sets a possible contact between two the contact groups.
		/// </summary>
		/// <param name="group0">The contact group1.</param>
		/// <param name="group1">The contact group2.</param>
		/// <param name="makeContacts">Is contacts between these contact groups have allowed.</param>
		public virtual void SetupContactGroups( int group0, int group1, bool makeContacts )
		{
			// Log.Fatal is expected to stop here; if it returned, a shift by 32 or more, or a bad
			// index, would come next.
			if( group0 < 0 || group0 >= 32 )
				Log.Fatal( "PhysicsWorld: SetupContactGroups: group0 < 0 || group0 >= 32." );
			if( group1 < 0 || group1 >= 32 )
				Log.Fatal( "PhysicsWorld: SetupContactGroups: group1 < 0 || group1 >= 32." );

			// Each group keeps a 32-bit mask of the groups it can touch. The setting is stored on
			// both sides so the check works in either order. Example: SetupContactGroups(2, 5,
			// true) sets bit 5 in contactGroups[2] and bit 2 in contactGroups[5].
			uint g0 = (uint)1 << group0;
			uint g1 = (uint)1 << group1;

			if( makeContacts )
			{
				contactGroups[ group0 ] |= g1;
				contactGroups[ group1 ] |= g0;
			}
			else
			{
				// XOR with all bits set gives the complement, so the AND below clears only the
				// other group's bit.
				uint all = uint.MaxValue;
				uint mg0 = g0 ^ all;
				uint mg1 = g1 ^ all;
				contactGroups[ group0 ] &= mg1;
				contactGroups[ group1 ] &= mg0;
			}
		}

		/// <summary>
		/// Enables, disables contacts with all the contact groups
		/// </summary>
		/// <param name="group">The contact group.</param>
		/// <param name="makeContacts">Is contacts between these contact groups have allowed.</param>
		public void SetupContactGroup( int group, bool makeContacts )
		{
			if( group < 0 || group >= 32 )
				Log.Fatal( "PhysicsWorld: SetupContactGroup: group < 0 || group >= 32." );

			// When n equals group, the group's own bit is set or cleared too, so the same call
			// also sets whether the group touches itself.
			for( int n = 0; n < 32; n++ )
				SetupContactGroups( group, n, makeContacts );
		}

		/// <summary>
		/// Gets whether there is a possible contact between two the contact groups.
		/// </summary>
		/// <param name="group0">The contact group1.</param>
		/// <param name="group1">The contact group2.</param>
		/// <returns>Is there a possible contact.</returns>
		public bool IsContactGroupsContactable( int group0, int group1 )
		{
			// There is no range check here, so group0 and group1 must be in [0, 32). Otherwise the
			// array index throws, and a shift count is taken mod 32 in C#.
			uint g1 = (uint)1 << group1;
			return ( contactGroups[ group0 ] & g1 ) != 0;
		}

		protected uint GetContactGroupMask( int group )
		{
			return contactGroups[ group ];
		}

		/// <summary>
		/// Gets or sets the contact group which means dynamic bodies no touches each other and static.
		/// </summary>
		public int NoContactGroup
		{
			get { return noContactGroup; }
			set
			{
				if( value < 0 || value >= 32 )
					Log.Fatal( "PhysicsWorld: set NoContactGroup: value < 0 || value >= 32." );
				noContactGroup = value;
			}
		}

		/// <summary>
		/// Gets or sets the default contact group of new dynamic bodies.
		/// </summary>
		public int DefaultDynamicContactGroup
		{
			get { return defaultDynamicContactGroup; }
			set
			{
				if( value < 0 || value >= 32 )
					Log.Fatal( "PhysicsWorld: set DefaultDynamicContactGroup: value < 0 || " +
						"value >= 32." );
				defaultDynamicContactGroup = value;
			}
		}

		/// <summary>
		/// Gets or sets a count of the solver iterations.
		/// </summary>
		public virtual int MaxIterationCount
		{
			get { return maxIterationCount; }
			set { maxIterationCount = value; }
		}

		/// <summary>
		/// Gets or sets a maximum angular velocity of rigid bodies.
		/// </summary>
		public virtual float MaxAngularVelocity
		{
			get { return maxAngularVelocity; }
			set { maxAngularVelocity = value; }
		}

		/// <summary>
		/// Creates a joint of a specified type.
		/// </summary>
		public Joint CreateJointByType( Joint.Type jointType, Body body1, Body body2 )
		{
			switch( jointType )
			{
			case Joint.Type.Hinge:
				return CreateHingeJoint( body1, body2 );
			case Joint.Type.Universal:
				return CreateUniversalJoint( body1, body2 );
			case Joint.Type.Hinge2:
				return CreateHinge2Joint( body1, body2 );
			case Joint.Type.Ball:
				return CreateBallJoint( body1, body2 );
			case Joint.Type.Slider:
				return CreateSliderJoint( body1, body2 );
			case Joint.Type.Fixed:
				return CreateFixedJoint( body1, body2 );
			default:
				{
					// Values 0 to 5 are the built-in types handled above. Any value from 6 up is
					// sent to the driver as a custom joint.
					if( (int)jointType >= (int)Joint.Type._Custom1 )
					{
						if( !IsCustomJointRealized( jointType ) )
							Log.Fatal( "PhysicsWorld: CreateJointByType: Custom joint \"{0}\" is not " +
								"realized.", jointType );
						return CreateCustomJoint( jointType, body1, body2 );
					}
					else
						Log.Fatal( "PhysicsWorld: CreateJointByType: Invalid joint type." );
				}
				break;
			}

			return null;
		}

		/// <summary>
		/// Initializes a geared motor.
		/// </summary>
		/// <param name="joint">Joint.</param>
		/// <param name="jointAxis">Rotation axis of the joint.</param>
		/// <returns>Geared motor.</returns>
		public GearedMotor CreateGearedMotor( Joint joint, Joint.RotationAxis jointAxis )
		{
			return new GearedMotor( joint, jointAxis );
		}

		/// <summary>
		/// Initializes a servo motor.
		/// </summary>
		public ServoMotor CreateServoMotor( Joint joint, Joint.RotationAxis jointAxis )
		{
			return new ServoMotor( joint, jointAxis );
		}

		/// <summary>
		/// Initializes an attractor motor.
		/// </summary>
		/// <param name="body1">Body1.</param>
		/// <param name="body2">Body2.</param>
		/// <returns>Attractor motor.</returns>
		public AttractorMotor CreateAttractorMotor( Body body1, Body body2 )
		{
			return new AttractorMotor( body1, body2 );
		}

		/// <summary>
		/// Gets the <see cref="Body"/> collection. 
		/// </summary>
		public ICollection<Body> Bodies
		{
			get { return bodies; }
		}

		/// <summary>
		/// Gets the <see cref="Joint"/> collection. 
		/// </summary>
		public ICollection<Joint> Joints
		{
			get { return joints; }
		}

		/// <summary>
		/// Gets the <see cref="Motor"/> collection. 
		/// </summary>
		public ICollection<Motor> Motors
		{
			get { return motors; }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public class _MeshGeometry
		{
			Vec3[] vertices;
			int[] indices;
			_MeshGeometry parentMesh;

			object userData;

			Bounds bounds;

			int referenceCounter;

			internal _MeshGeometry( Vec3[] vertices, int[] indices,
				_MeshGeometry parentMesh )
			{
				if( vertices == null )
					Log.Fatal( "_MeshGeometry: vertices == null." );
				if( indices == null )
					Log.Fatal( "_MeshGeometry: indices == null." );

				this.vertices = vertices;
				this.indices = indices;
				this.parentMesh = parentMesh;

				//calculate bounds
				bounds = Bounds.Cleared;
				foreach( Vec3 v in vertices )
					bounds.Add( v );
			}

			public Vec3[] Vertices
			{
				get { return vertices; }
			}

			public int[] Indices
			{
				get { return indices; }
			}

			internal _MeshGeometry _ParentMesh
			{
				get { return parentMesh; }
			}

			public Bounds Bounds
			{
				get { return bounds; }
			}

			/// <summary>
			/// Gets or sets user data.
			/// </summary>
			public object UserData
			{
				get { return userData; }
				set { userData = value; }
			}

			internal int ReferenceCounter
			{
				get { return referenceCounter; }
				set { referenceCounter = value; }
			}
		}

		Dictionary<string, _MeshGeometry> meshGeometries = new Dictionary<string, _MeshGeometry>();
		Dictionary<string, _MeshGeometry> scaledMeshGeometries = new Dictionary<string, _MeshGeometry>();

		/// <summary>
		/// Gets a _MeshGeometry instance which to use with MeshShape.
		/// </summary>
		/// <returns>Null if failed.</returns>
		internal _MeshGeometry _GetMeshGeometry( string meshName, Vec3 scale,
			MeshShape.MeshTypes meshType )
		{
			if( string.IsNullOrEmpty( meshName ) )
				return null;

			//get original mesh geometry
			_MeshGeometry originalGeometry;
			string originalGeometryName;
			{
				// Keys are lower-case, so mesh names that differ only in case share one cache
				// entry. The mesh type is part of the key, except for custom meshes, whose
				// generated name already holds it.
				string key = meshName.ToLower();

				//mesh name
				if( key.Contains( "__custom_mesh_geometry" ) )
					originalGeometryName = key;
				else
					originalGeometryName = string.Format( "{0} {1}", key, meshType.ToString() );

				//find in cache
				if( !meshGeometries.TryGetValue( originalGeometryName, out originalGeometry ) )
				{
					//get data
					List<Vec3> vertices = null;
					List<int> indices = null;
					if( !MeshGeometryReceiver.Instance.GetData( meshName, ref vertices, ref indices,
						true ) )
						return null;

					//check arrays
					if( vertices.Count == 0 || indices.Count == 0 )
						return null;

					MathUtils.RemoveDegenerateTriangles( vertices, indices );

					//convert to real arrays
					originalGeometry = new _MeshGeometry( vertices.ToArray(), indices.ToArray(), null );

					//add to cache
					meshGeometries.Add( originalGeometryName, originalGeometry );
				}
			}

			//return origianl geometry
			if( originalGeometry == null )
				return null;
			// An unscaled request returns the shared cached geometry and adds one reference. Each
			// call to _ReleaseMeshGeometry must match it.
			if( scale == new Vec3( 1, 1, 1 ) )
			{
				originalGeometry.ReferenceCounter++;
				return originalGeometry;
			}

			//not found. create scaled version
			{
				_MeshGeometry result;
				// The scaled cache key is the original key plus the scale text, so equal scales
				// share one geometry. Two scales that print the same text would also share one.
				string resultGeometryName = string.Format( "{0} {1}", originalGeometryName,
					scale.ToString() );
				if( !scaledMeshGeometries.TryGetValue( resultGeometryName, out result ) )
				{
					//create vertices array
					Vec3[] vertices = originalGeometry.Vertices;
					Vec3[] newVertices = new Vec3[ vertices.Length ];
					for( int n = 0; n < newVertices.Length; n++ )
						newVertices[ n ] = vertices[ n ] * scale;

					//copy indices
					int[] newIndices = (int[])originalGeometry.Indices.Clone();

					//create scaled MeshGeometry
					result = new _MeshGeometry( newVertices, newIndices, originalGeometry );

					//inc referenced counter for original geometry
					originalGeometry.ReferenceCounter++;

					//add to cache
					scaledMeshGeometries.Add( resultGeometryName, result );
				}

				//return geometry
				if( result == null )
					return null;
				result.ReferenceCounter++;
				return result;
			}
		}

		/// <summary>
		/// Releases a taken _MeshGeometry instance.
		/// </summary>
		internal void _ReleaseMeshGeometry( _MeshGeometry meshGeometry )
		{
			//dec referenced counter
			meshGeometry.ReferenceCounter--;
			// An extra release is only logged once the count is already negative.
			if( meshGeometry.ReferenceCounter < 0 )
				Log.Fatal( "PhysicsWorld: ReleaseMeshGeometry: meshGeometry.ReferenceCounter < 0." );
		}

		/// <summary>
		/// Adds a user mesh geometry.
		/// </summary>
		public string AddCustomMeshGeometry( Vec3[] vertices, int[] indices,
			MeshShape.MeshTypes meshType )
		{
			string name = "";
			string meshTypeString = meshType.ToString().ToLower();

			int n = 0;
			while( true )
			{
				// Tries suffixes 0, 1, 2 and so on until a free key is found, so indices freed
				// earlier are used again.
				name = string.Format( "__custom_mesh_geometry {0} {1}", meshTypeString,
					n.ToString() );
				if( !meshGeometries.ContainsKey( name ) )
					break;
				n++;
			}

			// A custom geometry is added with a reference count of zero. Unless _GetMeshGeometry
			// takes it first, the next DestroyNotUsedMeshGeometries call removes it.
			_MeshGeometry geometry = new _MeshGeometry( vertices, indices, null );
			meshGeometries.Add( name, geometry );

			return name;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		protected virtual void _OnMeshGeometryDestroy( _MeshGeometry geometry )
		{
			//нужно всегда вызывать при уничтожении.
		}

		public void DestroyNotUsedMeshGeometries()
		{
			//destroy scaled mesh geometries
			while( true )
			{
				bool removed = false;
				// A Dictionary cannot be changed while a foreach runs over it. So each pass
				// removes one entry, breaks, and starts over, and the loop ends when a full pass
				// removes nothing. This costs O(n squared) for n unused entries.
				foreach( var pair in scaledMeshGeometries )
				{
					string key = pair.Key;
					_MeshGeometry geometry = pair.Value;
					if( geometry.ReferenceCounter == 0 )
					{
						_OnMeshGeometryDestroy( geometry );

						scaledMeshGeometries.Remove( key );

						if( geometry._ParentMesh != null )
							geometry._ParentMesh.ReferenceCounter--;

						removed = true;
						break;
					}
				}
				if( !removed )
					break;
			}

			//destroy normal mesh geometries
			while( true )
			{
				bool removed = false;
				foreach( var pair in meshGeometries )
				{
					string key = pair.Key;
					_MeshGeometry geometry = pair.Value;
					if( geometry.ReferenceCounter == 0 )
					{
						_OnMeshGeometryDestroy( geometry );

						meshGeometries.Remove( key );

						removed = true;
						break;
					}
				}
				if( !removed )
					break;
			}
		}

		CollisionEvent[] collisionEvents = new CollisionEvent[ 256 ];
		int collisionEventCount;
		int collisionEventsShrinkCounter;

		[EditorBrowsable( EditorBrowsableState.Never )]
		protected void _AddCollisionEvent( Shape thisShape, Shape otherShape, 
			ref Vec3 position, ref Vec3 normal, float depth )
		{
			//grow CollisionEvent array
			if( collisionEventCount == collisionEvents.Length )
			{
				CollisionEvent[] newArray = new CollisionEvent[ collisionEvents.Length * 2 ];
				for( int n = 0; n < collisionEventCount; n++ )
					newArray[ n ] = collisionEvents[ n ];
				collisionEvents = newArray;
			}

			//add
			collisionEvents[ collisionEventCount ] = new CollisionEvent( thisShape, otherShape,
				ref position, ref normal, depth );
			collisionEventCount++;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool _IsBodyCollisionEventHandled( Body body )
		{
			return body.IsCollisionEventSpecified();
		}

		bool enableCollisionEvents = true;
		public bool EnableCollisionEvents
		{
			get { return enableCollisionEvents; }
			set { enableCollisionEvents = value; }
		}

		/// <summary>
		/// Gets the material data with a specified name.
		/// </summary>
		/// <param name="materialName">The material name.</param>
		/// <returns>The material data or null if not found.</returns>
		public MaterialData GetMaterialDataByName( string materialName )
		{
			MaterialData data;
			if( materialsData.TryGetValue( materialName, out data ) )
				return data;
			return null;
		}

		/// <summary>
		/// Gets whether height field shapes are supported by the driver.
		/// </summary>
		public virtual bool IsHeightFieldShapeSupported
		{
			get { return false; }
		}

		public class MaterialData
		{
			internal string name;
			internal float defaultHardness = 0.5f;
			internal float defaultStaticFriction = 0.5f;
			internal float defaultDynamicFriction = 0.5f;
			internal float defaultBounciness = 0.5f;
			internal float defaultDensity = 0.5f;

			internal MaterialData()
			{
			}

			public string Name
			{
				get { return name; }
			}

			public float DefaultHardness
			{
				get { return defaultHardness; }
			}

			public float DefaultStaticFriction
			{
				get { return defaultStaticFriction; }
			}

			public float DefaultDynamicFriction
			{
				get { return defaultDynamicFriction; }
			}

			public float DefaultBounciness
			{
				get { return defaultBounciness; }
			}

			public float DefaultDensity
			{
				get { return defaultDensity; }
			}
		}

		/// <summary>
		/// Using with Shape class "MaterialName" property.
		/// </summary>
		public class MaterialNameEditor : System.Drawing.Design.UITypeEditor
		{
			public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
			{
				return UITypeEditorEditStyle.DropDown;
			}

			public override object EditValue( ITypeDescriptorContext context,
				IServiceProvider provider, object value )
			{
				Shape shape = context.Instance as Shape;

				//create list of materials
				List<object> list = new List<object>();
				object valueAsString = null;
				foreach( PhysicsWorld.MaterialData data in Instance.materialsData.Values )
				{
					object resultString = data.Name;
					list.Add( resultString );

					//compare with existing material
					if( shape != null )
					{
						// A shape counts as using a named material only if its name and all five
						// values match that material's defaults exactly. Any changed value shows
						// it as "(Custom Material)".
						if( shape.MaterialName == data.Name &&
							shape.Hardness == data.defaultHardness &&
							shape.StaticFriction == data.defaultStaticFriction &&
							shape.DynamicFriction == data.defaultDynamicFriction &&
							shape.Bounciness == data.defaultBounciness &&
							shape.Density == data.defaultDensity )
						{
							valueAsString = resultString;
						}
					}
					else
					{
						if( data.Name == (string)value )
							valueAsString = resultString;
					}
				}

				//add custom material
				if( valueAsString == null )
				{
					object resultString = "(Custom Material)";
					list.Add( resultString );
					valueAsString = resultString;
				}

				//show dropdown control
				object result = ComboDropDownEditorControl.Show( provider, list.ToArray(),
					valueAsString );

				//changed
				if( result != valueAsString )
					return (string)result;

				//not changed
				if( shape != null )
					return "__NoChanges"; //set value will not called
				return value;
			}
		}

		/// <summary>
		/// Gets the shape pair flags.
		/// </summary>
		public ShapePairFlags GetShapePairFlags( Shape shape1, Shape shape2 )
		{
			if( shape1 == shape2 )
				Log.Fatal( "RendererWorld.GetShapePairFlags(): shape1 == shape2." );

			// Pair flags are kept in both shapes' tables. One lookup in shape1's table is enough,
			// and a missing table or entry means 0.
			if( shape1.pairFlags != null && shape2.pairFlags != null )
			{
				ShapePairFlags value;
				if( shape1.pairFlags.TryGetValue( shape2, out value ) )
					return value;
			}

			return 0;
		}

		/// <summary>
		/// Sets the shape pair flags.
		/// </summary>
		public virtual void SetShapePairFlags( Shape shape1, Shape shape2, ShapePairFlags flags )
		{
			if( shape1 == shape2 )
				Log.Fatal( "RendererWorld.GetShapePairFlags(): shape1 == shape2." );

			//set shape1 table
			if( flags != 0 )
			{
				//create table
				if( shape1.pairFlags == null )
					shape1.pairFlags = new Dictionary<Shape, ShapePairFlags>();

				//remove
				shape1.pairFlags.Remove( shape2 );

				//add value
				shape1.pairFlags.Add( shape2, flags );
			}
			else
			{
				//remove
				if( shape1.pairFlags != null )
					shape1.pairFlags.Remove( shape2 );
			}

			//set shape2 table
			if( flags != 0 )
			{
				if( shape2.pairFlags == null )
					shape2.pairFlags = new Dictionary<Shape, ShapePairFlags>();

				shape2.pairFlags.Remove( shape1 );
				shape2.pairFlags.Add( shape1, flags );
			}
			else
			{
				if( shape2.pairFlags != null )
					shape2.pairFlags.Remove( shape1 );
			}
		}

		public virtual object CallCustomMethod( string message, object param )
		{
			return null;
		}

		/// <summary>
		/// Gets whether hardware acceleration is realized by this physics package.
		/// </summary>
		public bool HardwareAccelerated
		{
			get { return hardwareAccelerated; }
		}

		protected void SetHardwareAcceleratedFlag( bool value )
		{
			hardwareAccelerated = value;
		}
	}
}
