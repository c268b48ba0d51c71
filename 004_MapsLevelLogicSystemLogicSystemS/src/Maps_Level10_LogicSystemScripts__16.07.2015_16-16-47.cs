/*
 * Bobs every billboard attached to the owner in a looping squash-and-stretch. Tick advances the
 * phase held in offset, and Render turns that phase into each billboard's scale and position.
 * PostCreated resets the phase and base transform and moves the billboards to render queue group
 * 80.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	//LogicClassDescription for class 'bbQuestion'
	public class bbQuestion : LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		
		/// <summary>
		/// Phase in radians. Tick adds 3.5 per second, so one cycle takes 2π/3.5, about 1.8
		/// seconds.
		/// </summary>
		[Entity.FieldSerialize]
		public float offset;
    	[Entity.FieldSerialize]
		public Vec3 origPos;
    	[Entity.FieldSerialize]
		public Vec3 origScale;
		public bbQuestion( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
			{
				if (LogicSystemManager.Instance != null)
					PostCreated(loaded);
			};
			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
			{
				if( LogicSystemManager.Instance != null )
					Render( camera );
			};
			ownerEntity.Tick += delegate(Entity __entity)
			{
				if (LogicSystemManager.Instance != null)
					Tick();
			};
		}
		
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		
		public void PostCreated(bool loaded)
		{
		    // These resets run even when loaded is true, so serialized values are replaced.
		    offset = 0;
		    origPos = new Vec3(0,0,0);
		    origScale = new Vec3(1,1,1);
			Owner.AddTimer();
			foreach (Engine.MapSystem.MapObjectAttachedObject o in Owner.AttachedObjects)
			{

				Engine.MapSystem.MapObjectAttachedBillboard ob;
				ob = o as Engine.MapSystem.MapObjectAttachedBillboard;
				if (ob != null)
				{
					ob.RenderQueueGroup = (Engine.Renderer.RenderQueueGroups)80;
				}
			}

		}
		
		public void Render(Engine.Renderer.Camera camera)
		{
			foreach (Engine.MapSystem.MapObjectAttachedObject o in Owner.AttachedObjects)
			{
				Engine.MapSystem.MapObjectAttachedBillboard ob;
				ob = o as Engine.MapSystem.MapObjectAttachedBillboard;
				if (ob != null)
				{
					Vec3 offset1 = new Vec3(0,0,0);
					Vec3 offset2 = new Vec3(0,0,0.4f);
					// Maps the phase to 0..1. At offset 0 it is 1: X and Y scale are 75% of
					// origScale, Z is 125%, and the billboard sits 0.4 above origPos. At offset π
					// it is 0, and the billboard is at origScale and origPos.
					float cos = ((float)Math.Cos((double)offset)+1)/2;
					Vec3 scl = ob.ScaleOffset;
					scl.X = origScale.X - origScale.X*0.25f*cos;
					scl.Y = origScale.Y - origScale.Y*0.25f*cos;
					scl.Z = origScale.Z + origScale.Z*0.25f*cos;
					ob.ScaleOffset = scl;
                    Vec3 lerp = Vec3.Lerp(offset1,offset2,cos);
					ob.PositionOffset = origPos+lerp;
				}
			}

		}

		public void Tick()
		{
			offset += Engine.EntitySystem.Entity.TickDelta*3.5f;
		}
	}
}
