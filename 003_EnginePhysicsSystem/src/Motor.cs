/*
 * Abstract base for motors with a name, user data and an enabled flag. While pushed to the world,
 * a motor's reusable list node sits in `PhysicsWorld.Instance.motors`. Removal during a simulation
 * step is queued in `disposingMotors` instead of unlinking the node. `Dispose` unpushes the motor
 * once and marks it disposed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Basic motor.
	/// </summary>
	public abstract class Motor : IDisposable
	{
		/// <summary>
		/// Created once in the constructor. It is linked into the world's motor list while the
		/// motor is pushed.
		/// </summary>
		internal LinkedListNode<Motor> _node;

		Type type;

		string name = "";

		//user data
		object _internalUserData;
		object userData;

		//enabled
		bool enabled = true;

		//dispose
		bool disposed;
		/// <summary>
		/// Because this field is internal, code in the same assembly can change it without going
		/// through `PushedToWorld`, which leaves the world list untouched.
		/// </summary>
		internal bool pushedToWorld;

		public enum Type
		{
			Geared,
			Servo,
			Attractor,
		}

		protected Motor( Type motorType )
		{
			_node = new LinkedListNode<Motor>( this );
			type = motorType;
		}

		/// <summary>
		/// Disposes this motor.
		/// </summary>
		public virtual void Dispose()
		{
			// Repeated calls only repeat `GC.SuppressFinalize`. Unpushing removes the motor from
			// the world, or defers that during a simulation step.
			if( !disposed )
			{
				PushedToWorld = false;

				disposed = true;
			}
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Gets the type of this motor.
		/// </summary>
		[Browsable( false )]
		public Type MotorType
		{
			get { return type; } 
		}

		[Browsable( false )]
		public bool IsDisposed
		{
			get { return disposed; }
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

		protected virtual void OnSetEnabled()
		{
		}

		[Category( "General" ), DefaultValue( true )]
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				OnSetEnabled();
			}
		}

		[Browsable( false )]
		public virtual bool PushedToWorld
		{
			get { return pushedToWorld; }
			// Adding appends the node. Removing while `insideSimulation` is set queues the motor
			// in `disposingMotors`; otherwise the node is unlinked at once.
			set
			{
				if( pushedToWorld == value )
					return;
				pushedToWorld = value;

				if( pushedToWorld )
					PhysicsWorld.Instance.motors.AddLast( _node );
				else
				{
					if( PhysicsWorld.Instance.insideSimulation )
						PhysicsWorld.Instance.disposingMotors.Add( this );
					else
						PhysicsWorld.Instance.motors.Remove( _node );
				}
			}
		}

		protected internal virtual void OnCopyDataFrom( Motor source )
		{
			Name = source.name;
			Enabled = source.enabled;
		}

		protected internal virtual bool OnLoad( TextBlock block, string modelFileName )
		{
			// The name comes from the block's data. A missing "enabled" attribute keeps the
			// current value.
			Name = block.Data;

			if( block.IsAttributeExist( "enabled" ) )
				Enabled = bool.Parse( block.GetAttribute( "enabled" ) );

			return true;
		}

		protected internal virtual void OnSave( TextBlock block )
		{
			block.Data = Name;

			// Only a disabled motor writes "enabled", because true is the default.
			if( !Enabled )
				block.SetAttribute( "enabled", Enabled.ToString() );
		}

		protected internal virtual void OnLoadWorldSerialization( TextBlock block )
		{
			if( block.IsAttributeExist( "name" ) )
				Name = block.GetAttribute( "name" );
			if( block.IsAttributeExist( "enabled" ) )
				Enabled = bool.Parse( block.GetAttribute( "enabled" ) );
		}

		protected internal virtual void OnSaveWorldSerialization(
				Motor motorDeclaration, TextBlock block )
		{
			// Writes only the values that differ from the declaration motor.
			if( Name != motorDeclaration.Name )
				block.SetAttribute( "name", Name.ToString() );
			if( Enabled != motorDeclaration.Enabled )
				block.SetAttribute( "enabled", Enabled.ToString() );
		}

		/// <summary>
		/// Per-update hook that is empty in the base class.
		/// </summary>
		protected internal virtual void OnUpdate()
		{
		}

	}
}
