// Stand-in for the engine's entity system: the base class of every object of the world (the map,
// the objects on it, the game's own entities). An entity is made by Entities.Create, becomes live
// at PostCreate (its logic class is bound then), ticks while a timer is on, and is destroyed with
// its children.
using System;
using System.Collections.Generic;
using Engine.EntitySystem.LogicSystem;
using Engine.Utils;

namespace Engine.EntitySystem
{
	public abstract class Entity
	{
		public delegate void PostCreateDelegate( Entity entity, bool loaded );
		public delegate void TickDelegate( Entity entity );
		public delegate void DestroyingDelegate( Entity entity );

		/// <summary>The same mark as Engine.EntitySystem.FieldSerializeAttribute, as written inside entity classes.</summary>
		public class FieldSerializeAttribute : Engine.EntitySystem.FieldSerializeAttribute
		{
		}

		string name = "";
		Entity parent;
		EntityType type;
		readonly List<Entity> children = new List<Entity>();

		bool postCreated;
		bool destroyed;
		bool setForDeletion;
		bool destroying;
		bool timer;

		LogicClass logicClass;
		LogicEntityObject logicObject;

		//creation order, used for the ticks and for the saved world
		internal long creationIndex;

		public event PostCreateDelegate PostCreated;
		public event TickDelegate Tick;
		/// <summary>Raised when the entity is about to be destroyed, while it and its children are still whole.</summary>
		public event DestroyingDelegate Destroying;

		/// <summary>Seconds of one entity tick: the world ticks its entities 30 times a second.</summary>
		public static float TickDelta
		{
			get { return 1.0f / 30.0f; }
		}

		protected Entity()
		{
		}

		public string Name
		{
			get { return name; }
			set
			{
				string newName = value ?? "";
				if( newName == name )
					return;
				string oldName = name;
				name = newName;
				if( Entities.Instance != null && !destroyed )
					Entities.Instance.OnEntityRenamed( this, oldName );
			}
		}

		public Entity Parent
		{
			get { return parent; }
		}

		/// <summary>The type the entity was created by.</summary>
		public EntityType Type
		{
			get { return type; }
		}

		public IList<Entity> Children
		{
			get { return children.AsReadOnly(); }
		}

		internal bool IsPostCreated
		{
			get { return postCreated; }
		}

		internal bool IsDestroyed
		{
			get { return destroyed; }
		}

		/// <summary>
		/// The logic class bound to the entity at PostCreate: PostCreate creates an instance of it,
		/// constructed with the entity, as LogicObject.
		/// </summary>
		public LogicClass LogicClass
		{
			get { return logicClass; }
			set { logicClass = value; }
		}

		public LogicEntityObject LogicObject
		{
			get { return logicObject; }
		}

		internal void InitCreated( EntityType entityType, Entity parentEntity )
		{
			type = entityType;
			parent = parentEntity;
			if( parent != null )
				parent.children.Add( this );
			OnCreated();
		}

		/// <summary>Called when the entity is made and given its parent, before PostCreate.</summary>
		internal virtual void OnCreated()
		{
		}

		public void PostCreate()
		{
			PostCreate( false, null );
		}

		internal void PostCreate( bool loaded, Action<LogicEntityObject> restoreLogicObject )
		{
			if( postCreated || destroyed )
				return;
			postCreated = true;

			if( logicClass != null && logicObject == null )
				logicObject = logicClass.CreateObject( this );
			if( logicObject != null && restoreLogicObject != null )
				restoreLogicObject( logicObject );

			OnPostCreate( loaded );

			if( PostCreated != null )
				PostCreated( this, loaded );
		}

		/// <summary>Called at PostCreate after the logic object is made and before PostCreated is raised.</summary>
		protected virtual void OnPostCreate( bool loaded )
		{
		}

		/// <summary>Tick and OnTick run each entity tick while the timer is on.</summary>
		public void AddTimer()
		{
			timer = true;
		}

		public void RemoveTimer()
		{
			timer = false;
		}

		internal bool IsTimerEnabled
		{
			get { return timer; }
			set { timer = value; }
		}

		internal void DoTick()
		{
			if( !timer || destroyed || !postCreated )
				return;
			OnTick();
			if( Tick != null && timer && !destroyed )
				Tick( this );
		}

		/// <summary>Called each entity tick while the timer is on, before Tick is raised.</summary>
		protected virtual void OnTick()
		{
		}

		/// <summary>
		/// Marks the entity for deletion. It is destroyed at the end of the running world tick, or at
		/// once when allowDestroyNow is set and no world tick is running.
		/// </summary>
		public void SetForDeletion( bool allowDestroyNow )
		{
			if( destroyed || setForDeletion )
				return;
			setForDeletion = true;
			if( allowDestroyNow && ( EntitySystemWorld.Instance == null || !EntitySystemWorld.Instance.IsTicking ) )
				Destroy();
			else if( Entities.Instance != null )
				Entities.Instance.AddToDeletionQueue( this );
		}

		/// <summary>Destroys the children, then the entity: OnDestroy, then it leaves its parent and the registry.</summary>
		internal void Destroy()
		{
			if( destroyed || destroying )
				return;
			setForDeletion = true;

			destroying = true;
			if( Destroying != null )
				Destroying( this );

			for( int n = children.Count - 1; n >= 0; n-- )
			{
				if( n < children.Count )
					children[ n ].Destroy();
			}

			timer = false;
			OnDestroy();
			OnDestroyInternal();
			destroyed = true;

			if( parent != null )
				parent.children.Remove( this );
			if( Entities.Instance != null )
				Entities.Instance.OnEntityDestroyed( this );
			logicObject = null;
		}

		protected virtual void OnDestroy()
		{
		}

		internal virtual void OnDestroyInternal()
		{
		}

		/// <summary>Writes the engine's own state of the entity (not its [FieldSerialize] fields) to a saved world.</summary>
		internal virtual void SaveState( TextBlock block )
		{
		}

		/// <summary>Reads back what SaveState wrote, before PostCreate.</summary>
		internal virtual void LoadState( TextBlock block )
		{
		}

		/// <summary>Reads back the part of the saved state that the entity's PostCreate could change.</summary>
		internal virtual void LoadStateAfterPostCreate( TextBlock block )
		{
		}

		public override string ToString()
		{
			return string.Format( "{0} ({1})", name, GetType().Name );
		}
	}

	/// <summary>The type of an entity: the name it was created by and its class.</summary>
	public sealed class EntityType
	{
		readonly string name;
		readonly Type classType;

		internal EntityType( string name, Type classType )
		{
			this.name = name;
			this.classType = classType;
		}

		public string Name
		{
			get { return name; }
		}

		internal Type ClassType
		{
			get { return classType; }
		}
	}
}
