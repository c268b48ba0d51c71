using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.UISystem;
using Engine.SoundSystem;
using GameCommon;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class bbQuestion : LogicEntityObject
    {
    
        /// <summary>
        /// The phase and the starting transform are serialized so the bobbing resumes from the same
        /// base after a load.
        /// </summary>
        [FieldSerialize]
        public float offset;
        [FieldSerialize]
        public Vec3 origPos;
        [FieldSerialize]
        public Vec3 origScale;

        public bool flag; 

        HOCollected __ownerEntity;

        public bbQuestion(HOCollected ownerEntity)
            : base(ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
		{
			if( LogicSystemManager.Instance != null )
				PostCreated( loaded );
		};

		ownerEntity.Render += delegate( MapObject __entity, Camera camera )
		{
			if( LogicSystemManager.Instance != null )
				Render( camera );
		};

		ownerEntity.Tick += delegate( Entity __entity )
		{
			if( LogicSystemManager.Instance != null )
				Tick( );
		};

        }

		public HOCollected Owner{ get{ return __ownerEntity; } }

		public void PostCreated( bool loaded )
		{
		  if( !loaded )
		  {
		  offset = 0.0f;
		  // The base transform is captured at creation, and every frame is computed from it, so
		  // the offsets don't add up over time.
		  origPos = Owner.Position;
		  origScale = Owner.Scale;
		  }
		  Owner.AddTimer();
		}
		
		public void Render( Camera camera )
		{
		  Vec3 scaleMin = new Vec3(0.0f, 0.0f, 0.0f);
		  Vec3 scaleMax = new Vec3(0.0f, 0.0f, 0.4f);
		  // a maps cos(offset) into the range 0..1. With offset = 0, a = 1, which gives X and Y at
		  // 0.75x, Z at 1.25x, and a raise of 0.4.
		  float a = ((float)System.Math.Cos(offset) + 1.0f) / 2.0f;
		  Vec3 scale = Owner.Scale;
		  scale.X = origScale.X - ((origScale.X*0.25f)*a);
		  scale.Y = origScale.Y - ((origScale.Y*0.25f)*a);
		  scale.Z = origScale.Z + ((origScale.Z*0.25f)*a);
		  Owner.Scale = scale;
		  // Lifts the marker by up to 0.4 on Z, in step with the squash.
		  Vec3 p = Vec3.Lerp(scaleMin, scaleMax, a);
		  Owner.Position = origPos + p;
		}
		
				 
       public void Tick()
       {
          // The phase grows 3.5 radians per second, so one bob cycle takes about 1.8 s.
          offset += Entity.TickDelta * 3.5f;
		  // The render queue change is needed only once. The flag stops it from running again
		  // after the billboard set exists.
		  if (flag)
		    return;
		  foreach (MapObjectAttachedObject attachedObject in Owner.AttachedObjects)
          {
	       MapObjectAttachedBillboard attachedBillboard = attachedObject as MapObjectAttachedBillboard;
		    if (attachedBillboard != null)
		    {
			BillboardSet bs = attachedBillboard.BillboardSet;
			  if (bs != null)
			    {
			      bs.RenderQueueGroup = RenderQueueGroups.Queue8;
			      flag = true;
			    }
		    } 
		  }
		}
    }
}
