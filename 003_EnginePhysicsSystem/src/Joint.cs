/*
 * Abstract base for a constraint between two bodies. The constructor registers the joint in each
 * body's `joints` list, and `Dispose` undoes this after taking the joint out of the world and
 * disposing its motors. `PushedToWorld` links the joint's reusable list node into
 * `PhysicsWorld.Instance.joints`; while the world is inside a simulation step, removal is instead
 * queued in `disposingJoints`. Setters that change the physical setup call `ReCreateInWorld`,
 * which pulls the joint out and pushes it back in, but only while it is pushed. Two save formats
 * exist: `OnSave`/`OnLoad` write non-default values, and the world-serialization pair writes only
 * values that differ from a declaration joint.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Drawing.Design;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Represent a joint connection between two bodies.
	/// </summary>
	/// <remarks>
	/// Forbidden to create custom joints because used virtual methods.
	/// </remarks>
	public abstract class Joint : IDisposable
	{
		/// <summary>
		/// Created once in the constructor and reused on every push. Holding the node lets the
		/// world list unlink the joint without searching for it.
		/// </summary>
		internal LinkedListNode<Joint> _node;

		Type type;

		Body body1;
		Body body2;

		string name = "";

		//user data
		object _internalUserData;
		object userData;

		//break properties
		float breakMaxForce;
		float breakMaxTorque;
		bool broken;
		/// <summary>
		/// Backing delegate for the `Break` event. `MarkBroken` invokes it after setting `Broken`.
		/// </summary>
		BreakDelegate breakHandlers;

		//enabled contacts between bodies
		bool contactsEnabled = true;

		/// <summary>
		/// Changed only through `PushedToWorld`. It tells whether `_node` has been added to the
		/// world's joint list.
		/// </summary>
		bool pushedToWorld;
		/// <summary>
		/// Stays null until the first `_AddMotorInternal` call. `Dispose` disposes every motor
		/// still in it.
		/// </summary>
		List<Motor> motors;
		bool disposed;

		/// <summary>
		/// Internal method to raise a <see cref="Break"/> event. [Internal Use Only]
		/// </summary>
		protected abstract void OnSetBroken();

		/// <summary>
		/// Returns the position of the joint in the world.
		/// </summary>
		/// <returns>The position of the joint.</returns>
		public abstract Vec3 GetPosition();

		protected internal abstract bool OnUpdateBreakState();

		public abstract bool IsStability();

		//delegate
		public delegate void BreakDelegate( Joint joint );

		/// <summary>
		/// Represents the type of joint.
		/// </summary>
		public enum Type
		{
			Hinge,
			Universal,
			Ball,
			Slider,
			Hinge2,
			Fixed,
			_Custom1,
			_Custom2,
			_Custom3,
			_Custom4,
			_Custom5,
			_Custom6,
			_Custom7,
			_Custom8,
		}

		/// <summary>
		/// The bodies' joint lists are created lazily here, and the joint is registered with both
		/// bodies at once. It is not in the world until `PushedToWorld` is set to true.
		/// </summary>
		protected Joint( Type jointType, Body body1, Body body2 )
		{
			_node = new LinkedListNode<Joint>( this );
			type = jointType;
			this.body1 = body1;
			this.body2 = body2;

			if( body1.joints == null )
				body1.joints = new List<Joint>();
			body1.joints.Add( this );

			if( body2.joints == null )
				body2.joints = new List<Joint>();
			body2.joints.Add( this );
		}

		/// <summary>
		/// Repeated calls do nothing after the first, apart from `GC.SuppressFinalize`. The joint
		/// is taken out of the world before its motors are disposed and before the bodies forget
		/// it.
		/// </summary>
		public void Dispose()
		{
			if( !disposed )
			{
				PushedToWorld = false;

				// Motors are disposed from the end of the list while its count is non-zero. The
				// loop only finishes if each disposal removes that motor from this list through
				// `_RemoveMotorInternal`.
				if( motors != null )
					while( motors.Count != 0 )
						motors[ motors.Count - 1 ].Dispose();

				body1.joints.Remove( this );
				body2.joints.Remove( this );

				disposed = true;
			}
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Gets the type of this joint.
		/// </summary>
		[Browsable( false )]
		public Type JointType
		{
			get { return type; } 
		}

		/// <summary>
		/// Gets the first body.
		/// </summary>
		[Category( "General" )]
		public Body Body1
		{
			get { return body1; } 
		}

		/// <summary>
		/// Gets the second body.
		/// </summary>
		[Category( "General" )]
		public Body Body2
		{
			get { return body2; } 
		}

		[Browsable( false )]
		public bool IsDisposed
		{
			get { return disposed; }
		}

		/// <summary>
		/// Enables or disables joined bodies to collide with each other.
		/// </summary>
		[Category( "General" ), DefaultValue( true )]
		public bool ContactsEnabled
		{
			get { return contactsEnabled; }
			// There is no equality check, so every assignment rebuilds the joint in the world when
			// it is pushed.
			set
			{
				contactsEnabled = value;
				ReCreateInWorld();
			}
		}

		[Category( "General" )]
		public string Name
		{
			get { return name; }
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Internal user data for the PhysicsWorld library. [Internal Use Only]
		/// </summary>
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public object _InternalUserData
		{
			get { return _internalUserData; }
			set { _internalUserData = value; }
		}

		/// <summary>
		/// Custom user data.
		/// </summary>
		[Browsable( false )]
		public object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// Gets or sets the max applied force.
		/// </summary>
		/// <remarks>
		/// If the value is more than this value then the joint will be broken. Use 0 for an unbreakable joint.
		/// </remarks>
		[Category( "Break" ), DefaultValue( 0.0f )]
		public float BreakMaxForce
		{
			get { return breakMaxForce; }
			set
			{
				// Negative values are clamped, so -5 is stored as 0. An unchanged value returns
				// early, so `OnSetBreakProperties` runs only on a real change.
				if( value < 0 )
					value = 0;

				if( breakMaxForce == value )
					return;
				breakMaxForce = value;
				OnSetBreakProperties();
			}
		}

		[Category( "Break" ), DefaultValue( 0.0f )]
		public float BreakMaxTorque
		{
			get { return breakMaxTorque; }
			set
			{
				if( value < 0 )
					value = 0;

				if( breakMaxTorque == value )
					return;
				breakMaxTorque = value;
				OnSetBreakProperties();
			}
		}

		/// <summary>
		/// Hook called after `BreakMaxForce` or `BreakMaxTorque` actually changes. It is empty in
		/// the base class.
		/// </summary>
		protected virtual void OnSetBreakProperties()
		{
		}

		[Browsable( false )]
		public bool Broken
		{
			get { return broken; }
			// `OnSetBroken` runs only when the value flips. Assigning the same value does nothing.
			set
			{
				if( broken == value )
					return;
				broken = value;
				OnSetBroken();
			}
		}

		[Browsable( false )]
		public virtual bool PushedToWorld
		{
			get { return pushedToWorld; }
			// Setting true appends the node to the world list. Setting false removes the node at
			// once, or, when `insideSimulation` is set, queues the joint in `disposingJoints` and
			// leaves the node in place. The property is virtual, so `ReCreateInWorld` and
			// `Dispose` also reach any override.
			set
			{
				if( pushedToWorld == value )
					return;
				pushedToWorld = value;

				if( pushedToWorld )
					PhysicsWorld.Instance.joints.AddLast( _node );
				else
				{
					if( PhysicsWorld.Instance.insideSimulation )
						PhysicsWorld.Instance.disposingJoints.Add( this );
					else
						PhysicsWorld.Instance.joints.Remove( _node );
				}
			}
		}

		/// <summary>
		/// Chooses the colour in this order: the world's fixed colour if enabled, otherwise red
		/// when broken, blue when both bodies sleep, and yellow otherwise. It then draws a small
		/// sphere with radius .075 at `GetPosition()`.
		/// </summary>
		protected virtual void OnDebugRender( DebugGeometry debugGeometry, float timeInterpolate, float alpha, bool simpleGeometry )
		{
			bool sleeping = Body1.Sleeping && Body2.Sleeping;

			//get color
			if( PhysicsWorld.Instance.useFixedRenderColor )
				debugGeometry.Color = PhysicsWorld.Instance.fixedRenderColor;
			else
			{
				if( !Broken )
					debugGeometry.Color = sleeping ? new ColorValue( 0, 0, 1, alpha ) : new ColorValue( 1, 1, 0, alpha );
				else
					debugGeometry.Color = new ColorValue( 1, 0, 0, alpha );
			}

			//center
			debugGeometry.AddSphere( new Sphere( GetPosition(), .075f ) );
		}

		/// <summary>
		/// Public entry point that only forwards to the virtual `OnDebugRender`.
		/// </summary>
		public void DebugRender( DebugGeometry debugGeometry, float timeInterpolate, float alpha, bool simpleGeometry )
		{
			OnDebugRender( debugGeometry, timeInterpolate, alpha, simpleGeometry );
		}

		/// <summary>
		/// Values are copied through the property setters, so clamping and the change hooks run.
		/// `ContactsEnabled` comes last and triggers a rebuild. Copying `Broken` may call
		/// `OnSetBroken`, but it does not raise `Break`.
		/// </summary>
		protected internal virtual void OnCopyDataFrom( Joint source )
		{
			//general
			Name = source.name;
			BreakMaxForce = source.BreakMaxForce;
			BreakMaxTorque = source.BreakMaxTorque;
			Broken = source.Broken;
			ContactsEnabled = source.ContactsEnabled;
		}

		/// <summary>
		/// The name comes from the block's data. An attribute that is absent leaves the current
		/// value unchanged. Text that cannot be parsed makes `float.Parse` or `bool.Parse` throw.
		/// </summary>
		protected internal virtual bool OnLoad( TextBlock block, string modelFileName )
		{
			//general
			Name = block.Data;
			if( block.IsAttributeExist( "breakMaxForce" ) )
				BreakMaxForce = float.Parse( block.GetAttribute( "breakMaxForce" ) );
			if( block.IsAttributeExist( "breakMaxTorque" ) )
				BreakMaxTorque = float.Parse( block.GetAttribute( "breakMaxTorque" ) );
			if( block.IsAttributeExist( "broken" ) )
				Broken = bool.Parse( block.GetAttribute( "broken" ) );
			if( block.IsAttributeExist( "contactsEnabled" ) )
				ContactsEnabled = bool.Parse( block.GetAttribute( "contactsEnabled" ) );

			return true;
		}

		/// <summary>
		/// Writes only non-default values: force and torque of 0, `Broken` false and
		/// `ContactsEnabled` true are all omitted. On load, a fresh joint's defaults then fill in
		/// the omitted values.
		/// </summary>
		protected internal virtual void OnSave( TextBlock block )
		{
			//general
			block.Data = Name;
			if( BreakMaxForce != 0 )
				block.SetAttribute( "breakMaxForce", BreakMaxForce.ToString() );
			if( BreakMaxTorque != 0 )
				block.SetAttribute( "breakMaxTorque", BreakMaxTorque.ToString() );
			if( Broken )
				block.SetAttribute( "broken", Broken.ToString() );
			if( !ContactsEnabled )
				block.SetAttribute( "contactsEnabled", ContactsEnabled.ToString() );
		}

		/// <summary>
		/// Reads only the name and the break values. `ContactsEnabled` is neither written nor read
		/// by the world-serialization pair.
		/// </summary>
		protected internal virtual void OnLoadWorldSerialization( TextBlock block )
		{
			//general
			if( block.IsAttributeExist( "name" ) )
				Name = block.GetAttribute( "name" );
			if( block.IsAttributeExist( "breakMaxForce" ) )
				BreakMaxForce = float.Parse( block.GetAttribute( "breakMaxForce" ) );
			if( block.IsAttributeExist( "breakMaxTorque" ) )
				BreakMaxTorque = float.Parse( block.GetAttribute( "breakMaxTorque" ) );
			if( block.IsAttributeExist( "broken" ) )
				Broken = bool.Parse( block.GetAttribute( "broken" ) );
		}

		/// <summary>
		/// Writes only what differs from the declaration. For example, `BreakMaxForce` of 100 on
		/// both joints writes nothing, while 150 against 100 writes "breakMaxForce".
		/// </summary>
		protected internal virtual void OnSaveWorldSerialization( Joint jointDeclaration, TextBlock block )
		{
			//general
			if( Name != jointDeclaration.Name )
				block.SetAttribute( "name", Name.ToString() );
			if( BreakMaxForce != jointDeclaration.BreakMaxForce )
				block.SetAttribute( "breakMaxForce", BreakMaxForce.ToString() );
			if( BreakMaxTorque != jointDeclaration.BreakMaxTorque )
				block.SetAttribute( "breakMaxTorque", BreakMaxTorque.ToString() );
			if( Broken != jointDeclaration.Broken )
				block.SetAttribute( "broken", Broken.ToString() );
		}

		/// <summary>
		/// The add and remove accessors are marked `Synchronized`, so they take a lock on the joint
		/// instance while changing `breakHandlers`.
		/// </summary>
		public event BreakDelegate Break
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { breakHandlers += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { breakHandlers -= value; }
		}

		/// <summary>
		/// A broken method. [Internal Use Only]
		/// </summary>
		internal void MarkBroken()
		{
			Broken = true;

			if( breakHandlers != null )
				breakHandlers( this );
		}

		/// <summary>
		/// The base class exposes no axes. `GetAxisByIndex` returns null here and `GetAxisIndex`
		/// returns -1.
		/// </summary>
		public virtual BaseAxis GetAxisByIndex( int index )
		{
			return null;
		}

		public virtual int GetAxisIndex( BaseAxis axis )
		{
			return -1;
		}

		/// <summary>
		/// Toggling through the virtual property performs a full remove and re-add. A joint that is
		/// not pushed is left alone, and the change is applied when it is next pushed.
		/// </summary>
		protected void ReCreateInWorld()
		{
			if( pushedToWorld )
			{
				PushedToWorld = false;
				PushedToWorld = true;
			}
		}

		/// <summary>
		/// The base class handles no messages and returns null.
		/// </summary>
		public virtual object CallCustomMethod( string message, object param )
		{
			return null;
		}

		public void _AddMotorInternal( Motor motor )
		{
			if( motors == null )
				motors = new List<Motor>();
			motors.Add( motor );
		}

		/// <summary>
		/// Must only follow `_AddMotorInternal`, because `motors` is null until the first add.
		/// </summary>
		public void _RemoveMotorInternal( Motor motor )
		{
			motors.Remove( motor );
		}

		protected internal virtual void OnResetTransformFromModelDeclaration( Joint declarationJoint, ref Vec3 position, ref Quat rotation )
		{
		}

		#region Axis

		/// <summary>
		/// Holds an axis direction and limit settings. Every setter calls `joint.ReCreateInWorld`,
		/// so `_InitInternal` must run before any property is assigned.
		/// </summary>
		public abstract class BaseAxis
		{
			Joint joint;

			bool limitsEnabled;
			/// <summary>
			/// Default 0.5, which matches the value `OnSave` leaves out.
			/// </summary>
			float limitsHardness = 0.5f;
			float limitsBounciness = 0.5f;

			/// <summary>
			/// Default is the unit X axis. `_UpdateDirectionFromLibrary` writes this field
			/// directly.
			/// </summary>
			internal Vec3 direction = new Vec3( 1, 0, 0 );

			/////////////////////////////////////////

			protected BaseAxis()
			{
			}

			public void _InitInternal( Joint joint )
			{
				this.joint = joint;
			}

			[Browsable( false )]
			public Joint Joint
			{
				get { return joint; }
			}

			[DefaultValue( false )]
			public bool LimitsEnabled
			{
				get { return limitsEnabled; }
				set
				{
					// For a `Hinge2Joint`, enabling limits on the axis at index 2 logs a warning
					// and stores false. The joint is rebuilt in both cases.
					if( value )
					{
						Hinge2Joint hinge = joint as Hinge2Joint;
						if( hinge != null && joint.GetAxisIndex( this ) == 2 )
						{
							Log.Warning( "Hinge2Joint: Limits for axis2 are not supported." );
							value = false;
						}
					}

					limitsEnabled = value;
					joint.ReCreateInWorld();
				}
			}

			[DefaultValue( .5f )]
			[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
			[EditorLimitsRange( 0, 1 )]
			public float LimitsHardness
			{
				get { return limitsHardness; }
				set
				{
					// Out-of-range input is clamped: 1.5 becomes 1 and -0.2 becomes 0.
					MathFunctions.Clamp( ref value, 0, 1 );
					limitsHardness = value;
					joint.ReCreateInWorld();
				}
			}

			[DefaultValue( .5f )]
			[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
			[EditorLimitsRange( 0, 1 )]
			public float LimitsBounciness
			{
				get { return limitsBounciness; }
				set
				{
					MathFunctions.Clamp( ref value, 0, 1 );
					limitsBounciness = value;
					joint.ReCreateInWorld();
				}
			}

			[RefreshProperties( RefreshProperties.Repaint )]
			public Vec3 Direction
			{
				get { return direction; }
				set
				{
					// A zero vector has no direction to normalize, so it is replaced with (1, 0,
					// 0).
					if( value == Vec3.Zero )
						value = new Vec3( 1, 0, 0 );
					value.Normalize();

					// On joints with a third axis, that axis is always kept as the cross product
					// of axes 1 and 2. Setting axis 3 itself ignores the given value, and setting
					// any other axis recomputes axis 3. This axis stores its own new value before
					// axis 3 is recomputed, so axis 3 is built from the new direction of the axis
					// being set.
					direction = value;
					// Example: with axis 1 set to (1, 0, 0) and axis 2 to (0, 1, 0), axis 3
					// becomes their cross product (0, 0, 1). Assigning to the third axis here runs
					// its own setter as well, so the joint is rebuilt once for that axis and again
					// below.
					BaseAxis thirdAxis = joint.GetAxisByIndex( 3 );
					if( thirdAxis != null )
					{
						if( thirdAxis == this )
							value = Vec3.Cross( joint.GetAxisByIndex( 1 ).Direction, joint.GetAxisByIndex( 2 ).Direction );
						else
							thirdAxis.Direction = Vec3.Cross( joint.GetAxisByIndex( 1 ).Direction, joint.GetAxisByIndex( 2 ).Direction );
					}

					direction = value;
					joint.ReCreateInWorld();
				}
			}

			/////////////////////////////////////////

			public void _UpdateDirectionFromLibrary( Vec3 direction )
			{
				this.direction = direction;
			}

			/// <summary>
			/// Goes through the setters, so `Direction` is applied first with its third-axis
			/// update, and each assignment rebuilds the joint.
			/// </summary>
			protected internal virtual void OnCopyDataFrom( BaseAxis source )
			{
				Direction = source.direction;
				LimitsEnabled = source.limitsEnabled;
				LimitsHardness = source.limitsHardness;
				LimitsBounciness = source.limitsBounciness;
			}

			public void _CopyDataFromInternal( BaseAxis source )
			{
				OnCopyDataFrom( source );
			}

			/// <summary>
			/// An attribute that is absent keeps the current value. Each attribute found is applied
			/// through its setter, with clamping and the Hinge2 check.
			/// </summary>
			protected internal virtual bool OnLoad( TextBlock block, string modelFileName )
			{
				if( block.IsAttributeExist( "direction" ) )
					Direction = Vec3.Parse( block.GetAttribute( "direction" ) );
				if( block.IsAttributeExist( "limitsEnabled" ) )
					LimitsEnabled = bool.Parse( block.GetAttribute( "limitsEnabled" ) );
				if( block.IsAttributeExist( "limitsHardness" ) )
					LimitsHardness = float.Parse( block.GetAttribute( "limitsHardness" ) );
				if( block.IsAttributeExist( "limitsBounciness" ) )
					LimitsBounciness = float.Parse( block.GetAttribute( "limitsBounciness" ) );
				return true;
			}

			public bool _LoadInternal( TextBlock block, string modelFileName )
			{
				return OnLoad( block, modelFileName );
			}

			/// <summary>
			/// `direction` is always written. The limit flags and factors are written only when
			/// they differ from false and 0.5.
			/// </summary>
			protected internal virtual void OnSave( TextBlock block )
			{
				block.SetAttribute( "direction", Direction.ToString() );
				if( LimitsEnabled )
					block.SetAttribute( "limitsEnabled", LimitsEnabled.ToString() );
				if( LimitsHardness != .5f )
					block.SetAttribute( "limitsHardness", LimitsHardness.ToString() );
				if( LimitsBounciness != .5f )
					block.SetAttribute( "limitsBounciness", LimitsBounciness.ToString() );
			}

			public void _SaveInternal( TextBlock block )
			{
				OnSave( block );
			}

		}

		/// <summary>
		/// Linear limits stored as plain floats. They are not clamped, and nothing checks that
		/// `LimitLow` stays at or below `LimitHigh`.
		/// </summary>
		public abstract class TranslationAxis : BaseAxis
		{
			float limitLow;
			float limitHigh;

			protected TranslationAxis()
			{
			}

			[DefaultValue( 0.0f )]
			public float LimitLow
			{
				get { return limitLow; }
				set
				{
					limitLow = value;
					Joint.ReCreateInWorld();
				}
			}

			[DefaultValue( 0.0f )]
			public float LimitHigh
			{
				get { return limitHigh; }
				set
				{
					limitHigh = value;
					Joint.ReCreateInWorld();
				}
			}

			protected internal override void OnCopyDataFrom( BaseAxis source )
			{
				base.OnCopyDataFrom( source );

				// The cast requires `source` to be a `TranslationAxis`; any other axis type throws
				// `InvalidCastException`.
				TranslationAxis axis = (TranslationAxis)source;
				LimitLow = axis.limitLow;
				LimitHigh = axis.limitHigh;
			}

			protected internal override bool OnLoad( TextBlock block, string modelFileName )
			{
				if( !base.OnLoad( block, modelFileName ) )
					return false;

				if( block.IsAttributeExist( "limitLow" ) )
					LimitLow = float.Parse( block.GetAttribute( "limitLow" ) );
				if( block.IsAttributeExist( "limitHigh" ) )
					LimitHigh = float.Parse( block.GetAttribute( "limitHigh" ) );

				return true;
			}

			protected internal override void OnSave( TextBlock block )
			{
				base.OnSave( block );

				if( LimitLow != 0 )
					block.SetAttribute( "limitLow", LimitLow.ToString() );
				if( LimitHigh != 0 )
					block.SetAttribute( "limitHigh", LimitHigh.ToString() );
			}

			public override string ToString()
			{
				return "TranslationAxis";
			}
		}

		/// <summary>
		/// Angular limits are held in radians and shown in the editor as degrees. The file stores
		/// degrees: for example, "90" loads as about 1.5708 radians and saves back as 90.
		/// </summary>
		public abstract class RotationAxis : BaseAxis
		{
			Radian limitLow;
			Radian limitHigh;

			protected RotationAxis()
			{
			}

			/// <summary>
			/// Gets or sets min limit.
			/// </summary>
			[TypeConverter( typeof( RadianAsDegreeConverter ) )]
			[DefaultValue( typeof( Radian ), "0" )]
			public Radian LimitLow
			{
				get { return limitLow; }
				set
				{
					limitLow = value;
					Joint.ReCreateInWorld();
				}
			}

			/// <summary>
			/// Gets or sets max limit.
			/// </summary>
			[TypeConverter( typeof( RadianAsDegreeConverter ) )]
			[DefaultValue( typeof( Radian ), "0" )]
			public Radian LimitHigh
			{
				get { return limitHigh; }
				set
				{
					limitHigh = value;
					Joint.ReCreateInWorld();
				}
			}

			protected internal override void OnCopyDataFrom( BaseAxis source )
			{
				base.OnCopyDataFrom( source );

				RotationAxis axis = (RotationAxis)source;
				LimitLow = axis.limitLow;
				LimitHigh = axis.limitHigh;
			}

			protected internal override bool OnLoad( TextBlock block, string modelFileName )
			{
				if( !base.OnLoad( block, modelFileName ) )
					return false;

				if( block.IsAttributeExist( "limitLow" ) )
					LimitLow = Degree.Parse( block.GetAttribute( "limitLow" ) ).InRadians();
				if( block.IsAttributeExist( "limitHigh" ) )
					LimitHigh = Degree.Parse( block.GetAttribute( "limitHigh" ) ).InRadians();

				return true;
			}

			protected internal override void OnSave( TextBlock block )
			{
				base.OnSave( block );

				if( LimitLow != 0 )
					block.SetAttribute( "limitLow", LimitLow.InDegrees().ToString() );
				if( LimitHigh != 0 )
					block.SetAttribute( "limitHigh", LimitHigh.InDegrees().ToString() );
			}

			public override string ToString()
			{
				return "RotationAxis";
			}

			/// <summary>
			/// Returns true if this axis can be stabilized by a desired velocity.
			/// </summary>
			/// <returns>True if this axis can be stabilized by a desired velocity, otherwise false.</returns>
			public virtual bool IsDesiredVelocitySupported()
			{
				return false;
			}

			/// <summary>
			/// Setting a desired velocity for this axis. 
			/// </summary>
			/// <remarks>
			/// This method allow setting a desired velocity for this axis. 
			/// This parameter is restricted by MaxTorque and IsDesiredVelocitySupported methods.
			/// </remarks>
			/// <param name="velocity">Desired rotational velocity in rad/s.</param>
			/// <param name="maxTorque">Max joint acceleration.</param>
			public virtual void SetDesiredVelocity( Radian velocity, float maxTorque )
			{
				// The base class only logs the joint type and the active driver name; the velocity
				// is not applied.
				Log.Warning( "Joint: SetDesiredVelocity: Desired Velocity is not supported for {0} joint on {1}.", Joint.type, PhysicsWorld.Instance.DriverName );
			}

			[Browsable( false )]
			public abstract Radian Angle
			{
				get;
			}

			/// <summary>
			/// Gets a speed of the rotational axis. 
			/// </summary>
			[Browsable( false )]
			public abstract Radian Velocity
			{
				get;
			}
		}

		#endregion
	}
}
