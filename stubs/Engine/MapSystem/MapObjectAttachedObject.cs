// Stand-in for the engine's objects attached to a map object (meshes, billboards, particle systems,
// other map objects, helper points, lights): each has an alias, a visibility and an offset from its
// owner. Nothing is drawn: a mesh has a renderer mesh object for its animations and materials, a
// billboard a billboard set and a particle system a renderer particle system that keep the values
// set on them, a particle system has no scene node. An attached map object follows its owner and
// is destroyed with it, unless it is to be detached then.
using System;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.Renderer;

namespace Engine.MapSystem
{
	public abstract class MapObjectAttachedObject
	{
		MapObject owner;
		string alias = "";
		bool visible = true;
		Vec3 positionOffset;
		Quat rotationOffset = Quat.Identity;
		Vec3 scaleOffset = new Vec3( 1, 1, 1 );
		bool useOwnerScale = true;

		protected MapObjectAttachedObject()
		{
		}

		internal MapObject Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		public string Alias
		{
			get { return alias; }
			set { alias = value ?? ""; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>The position relative to the owner, in the owner's rotated and scaled space.</summary>
		public Vec3 PositionOffset
		{
			get { return positionOffset; }
			set { positionOffset = value; }
		}

		public Quat RotationOffset
		{
			get { return rotationOffset; }
			set { rotationOffset = value; }
		}

		public Vec3 ScaleOffset
		{
			get { return scaleOffset; }
			set { scaleOffset = value; }
		}

		/// <summary>Whether the object takes the owner's scale on top of its own scale offset.</summary>
		public bool UseOwnerScale
		{
			get { return useOwnerScale; }
			set { useOwnerScale = value; }
		}

		/// <summary>The transform in world space: the offsets applied to the owner's transform.</summary>
		public void GetGlobalTransform( out Vec3 position, out Quat rotation, out Vec3 scale )
		{
			if( owner == null )
			{
				position = positionOffset;
				rotation = rotationOffset;
				scale = scaleOffset;
				return;
			}
			Vec3 ownerScale = owner.Scale;
			position = owner.Position + owner.Rotation * ( positionOffset * ownerScale );
			rotation = owner.Rotation * rotationOffset;
			scale = useOwnerScale ? scaleOffset * ownerScale : scaleOffset;
		}

		/// <summary>The box of the object: its global scale around its own origin (not rotated nor moved).</summary>
		public Bounds GetBox()
		{
			Vec3 position;
			Quat rotation;
			Vec3 scale;
			GetGlobalTransform( out position, out rotation, out scale );
			Vec3 half = new Vec3( Math.Abs( scale.X ), Math.Abs( scale.Y ), Math.Abs( scale.Z ) ) * .5f;
			return new Bounds( -half, half );
		}
	}

	public class MapObjectAttachedMesh : MapObjectAttachedObject
	{
		readonly MeshObject meshObject = new MeshObject();
		Body body;

		public MapObjectAttachedMesh()
		{
		}

		/// <summary>The body of the owner's physics model that the mesh is bound to; null when it is bound to none.</summary>
		public Body Body
		{
			get { return body; }
			set { body = value; }
		}

		/// <summary>The body made from the mesh's own collision geometry: meshes have no geometry here, so none.</summary>
		public Body CollisionBody
		{
			get { return null; }
		}

		/// <summary>The renderer's mesh object (its animation states and materials; nothing is drawn).</summary>
		public MeshObject MeshObject
		{
			get { return meshObject; }
		}
	}

	public class MapObjectAttachedBillboard : MapObjectAttachedObject
	{
		readonly BillboardSet billboardSet = new BillboardSet();
		ColorValue color = new ColorValue( 1, 1, 1 );
		Vec2 size = new Vec2( 1, 1 );

		public MapObjectAttachedBillboard()
		{
		}

		public ColorValue Color
		{
			get { return color; }
			set { color = value; }
		}

		public Vec2 Size
		{
			get { return size; }
			set { size = value; }
		}

		/// <summary>The render queue of the billboard: that of its billboard set.</summary>
		public RenderQueueGroups RenderQueueGroup
		{
			get { return billboardSet.RenderQueueGroup; }
			set { billboardSet.RenderQueueGroup = value; }
		}

		/// <summary>The renderer's billboard set (nothing is drawn).</summary>
		public BillboardSet BillboardSet
		{
			get { return billboardSet; }
		}
	}

	public class MapObjectAttachedParticle : MapObjectAttachedObject
	{
		SceneNode sceneNode;
		readonly ParticleSystem particleSystem = new ParticleSystem();

		public MapObjectAttachedParticle()
		{
		}

		/// <summary>The renderer's particle system (nothing is drawn).</summary>
		public ParticleSystem ParticleSystem
		{
			get { return particleSystem; }
		}

		/// <summary>The renderer's scene node of the particle system; none is made, as nothing is drawn.</summary>
		public SceneNode SceneNode
		{
			get { return sceneNode; }
		}
	}

	/// <summary>Another map object carried by the owner.</summary>
	public class MapObjectAttachedMapObject : MapObjectAttachedObject
	{
		MapObject mapObject;
		bool detachOnOwnerDestroy;

		public MapObjectAttachedMapObject()
		{
		}

		public MapObject MapObject
		{
			get { return mapObject; }
			set
			{
				mapObject = value;
				UpdateMapObjectTransform();
			}
		}

		/// <summary>
		/// Whether the map object is detached and left on the map when the owner is destroyed;
		/// otherwise it is destroyed with the owner.
		/// </summary>
		public bool DetachOnOwnerDestroy
		{
			get { return detachOnOwnerDestroy; }
			set { detachOnOwnerDestroy = value; }
		}

		/// <summary>Puts the map object where the attachment is: at the owner's transform with the offsets.</summary>
		internal void UpdateMapObjectTransform()
		{
			if( Owner == null || mapObject == null || mapObject.IsDestroyed )
				return;
			Vec3 position;
			Quat rotation;
			Vec3 scale;
			GetGlobalTransform( out position, out rotation, out scale );
			mapObject.Position = position;
			mapObject.Rotation = rotation;
		}
	}

	/// <summary>A named point on the owner.</summary>
	public class MapObjectAttachedHelper : MapObjectAttachedObject
	{
		public MapObjectAttachedHelper()
		{
		}
	}

	public class MapObjectAttachedLight : MapObjectAttachedObject
	{
		public MapObjectAttachedLight()
		{
		}
	}
}
