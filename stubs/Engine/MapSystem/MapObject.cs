// Stand-in for the engine's map objects: an entity placed on the map with a position, rotation and
// scale (its bounds are a box of Scale size around Position), visibility, user text, the objects
// attached to it (meshes, particles, other map objects...) found by alias, and an optional physics
// model. Nothing is drawn: the Render event is raised only when the host asks for it.
using System;
using System.Collections.Generic;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.Renderer;
using Engine.Utils;

namespace Engine.MapSystem
{
	public class MapObject : Entity
	{
		public delegate void RenderDelegate( MapObject entity, Camera camera );

		Vec3 position;
		Quat rotation = Quat.Identity;
		Vec3 scale = new Vec3( 1, 1, 1 );
		bool visible = true;
		string textUserData = "";
		readonly List<MapObjectAttachedObject> attachedObjects = new List<MapObjectAttachedObject>();
		PhysicsModel physicsModel;

		public event RenderDelegate Render;

		public MapObject()
		{
		}

		public Vec3 Position
		{
			get { return position; }
			set { position = value; }
		}

		public Quat Rotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		public Vec3 Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public string TextUserData
		{
			get { return textUserData; }
			set { textUserData = value ?? ""; }
		}

		/// <summary>The box of Scale size around Position, in world space.</summary>
		public Bounds MapBounds
		{
			get
			{
				Vec3 half = new Vec3( Math.Abs( scale.X ), Math.Abs( scale.Y ), Math.Abs( scale.Z ) ) * .5f;
				return new Bounds( position - half, position + half );
			}
		}

		/// <summary>The physics model of the object; null unless the object's code sets one.</summary>
		public PhysicsModel PhysicsModel
		{
			get { return physicsModel; }
			set { physicsModel = value; }
		}

		public IList<MapObjectAttachedObject> AttachedObjects
		{
			get { return attachedObjects.AsReadOnly(); }
		}

		public void Attach( MapObjectAttachedObject attachedObject )
		{
			if( attachedObject == null || attachedObjects.Contains( attachedObject ) )
				return;
			if( attachedObject.Owner != null )
				attachedObject.Owner.Detach( attachedObject );
			attachedObjects.Add( attachedObject );
			attachedObject.Owner = this;
			MapObjectAttachedMapObject attachedMapObject = attachedObject as MapObjectAttachedMapObject;
			if( attachedMapObject != null )
				attachedMapObject.UpdateMapObjectTransform();
		}

		public void Detach( MapObjectAttachedObject attachedObject )
		{
			if( attachedObject == null || !attachedObjects.Remove( attachedObject ) )
				return;
			attachedObject.Owner = null;
		}

		/// <summary>The first attached object of the alias, or null.</summary>
		public MapObjectAttachedObject GetAttachedObjectByAlias( string alias )
		{
			foreach( MapObjectAttachedObject attachedObject in attachedObjects )
			{
				if( attachedObject.Alias == alias )
					return attachedObject;
			}
			return null;
		}

		/// <summary>Called by the world each entity tick: the attached map objects follow the object.</summary>
		internal void UpdateAttachedMapObjects()
		{
			foreach( MapObjectAttachedObject attachedObject in attachedObjects.ToArray() )
			{
				MapObjectAttachedMapObject attachedMapObject = attachedObject as MapObjectAttachedMapObject;
				if( attachedMapObject != null )
					attachedMapObject.UpdateMapObjectTransform();
			}
		}

		internal void RaiseRender( Camera camera )
		{
			if( Render != null )
				Render( this, camera );
		}

		internal override void OnDestroyInternal()
		{
			base.OnDestroyInternal();

			//the attached map objects are left on the map or go with the object
			foreach( MapObjectAttachedObject attachedObject in attachedObjects.ToArray() )
			{
				MapObjectAttachedMapObject attachedMapObject = attachedObject as MapObjectAttachedMapObject;
				if( attachedMapObject == null || attachedMapObject.MapObject == null )
					continue;
				if( attachedMapObject.DetachOnOwnerDestroy )
					Detach( attachedMapObject );
				else if( attachedMapObject.MapObject != this )
					attachedMapObject.MapObject.Destroy();
			}

			if( Map.Instance != null )
				Map.Instance.OnRemoveObject( this );
		}

		internal override void SaveState( TextBlock block )
		{
			base.SaveState( block );
			block.SetAttribute( "position", position.ToString() );
			block.SetAttribute( "rotation", rotation.ToString() );
			block.SetAttribute( "scale", scale.ToString() );
			block.SetAttribute( "visible", visible.ToString() );
			block.SetAttribute( "textUserData", textUserData );
			foreach( MapObjectAttachedObject attachedObject in attachedObjects )
			{
				if( string.IsNullOrEmpty( attachedObject.Alias ) )
					continue;
				TextBlock attachedBlock = block.AddChild( "attachedObject", attachedObject.Alias );
				attachedBlock.SetAttribute( "visible", attachedObject.Visible.ToString() );
			}
		}

		internal override void LoadState( TextBlock block )
		{
			base.LoadState( block );
			if( block.IsAttributeExist( "position" ) )
				position = Vec3.Parse( block.GetAttribute( "position" ) );
			if( block.IsAttributeExist( "rotation" ) )
				rotation = Quat.Parse( block.GetAttribute( "rotation" ) );
			if( block.IsAttributeExist( "scale" ) )
				scale = Vec3.Parse( block.GetAttribute( "scale" ) );
			if( block.IsAttributeExist( "visible" ) )
				visible = bool.Parse( block.GetAttribute( "visible" ) );
			textUserData = block.GetAttribute( "textUserData" );
		}

		internal override void LoadStateAfterPostCreate( TextBlock block )
		{
			base.LoadStateAfterPostCreate( block );
			if( block.IsAttributeExist( "visible" ) )
				visible = bool.Parse( block.GetAttribute( "visible" ) );
			foreach( TextBlock attachedBlock in block.Children )
			{
				if( attachedBlock.Name != "attachedObject" )
					continue;
				MapObjectAttachedObject attachedObject = GetAttachedObjectByAlias( attachedBlock.Data );
				if( attachedObject != null && attachedBlock.IsAttributeExist( "visible" ) )
					attachedObject.Visible = bool.Parse( attachedBlock.GetAttribute( "visible" ) );
			}
		}
	}

	/// <summary>A map object of the game's own kinds (the base of the game's dynamic objects).</summary>
	public class MapGeneralObject : MapObject
	{
		public MapGeneralObject()
		{
		}
	}
}
