// Stand-in for the engine's objects attached to a map object (meshes, billboards, particle systems,
// other map objects, helper points, lights): each has an alias, a visibility and an offset from its
// owner. Nothing is drawn: a mesh has a renderer mesh object for its animations and materials, a
// particle system has no scene node.
using System;
using Engine.MathEx;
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
			scale = scaleOffset * ownerScale;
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

		public MapObjectAttachedMesh()
		{
		}

		/// <summary>The renderer's mesh object (its animation states and materials; nothing is drawn).</summary>
		public MeshObject MeshObject
		{
			get { return meshObject; }
		}
	}

	public class MapObjectAttachedBillboard : MapObjectAttachedObject
	{
		public MapObjectAttachedBillboard()
		{
		}
	}

	public class MapObjectAttachedParticle : MapObjectAttachedObject
	{
		SceneNode sceneNode;

		public MapObjectAttachedParticle()
		{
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

		public MapObjectAttachedMapObject()
		{
		}

		public MapObject MapObject
		{
			get { return mapObject; }
			set { mapObject = value; }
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
