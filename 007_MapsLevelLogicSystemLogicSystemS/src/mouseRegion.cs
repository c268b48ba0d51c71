/*
 * Drives a linked object named in Owner.TextUserData from a hover region. While the owner is
 * enabled, each Tick either enables that object when ydochka.png is the cursor, or casts a ray
 * from the mouse. If the ray hits the owner, monkey moves on SetPathcam1 and gets status 1; if
 * not, it moves BackWay and gets status 0.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem.LogicSystem;
using GameEntities;
using GameEntities.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a Logic Entity Object Type.
	/// </summary>
	public class mouseRegion : LogicEntityObject
	{

		private HOCollected __ownerEntity;
		public HOCollected monkey;

		public mouseRegion( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//registration of event handlers

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				//check if logic system enabled on this map
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};

			ownerEntity.Tick += delegate( Entity __entity )
			{
				//check if logic system enabled on this map
				if( LogicSystemManager.Instance != null )
					Tick();
			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void PostCreated( bool loaded )
		{
			Owner.AddTimer();

			// The as cast yields null when the entity is not an HOCollected, so Tick checks monkey
			// for null before using it.
			monkey = Entities.Instance.GetByName(Owner.TextUserData) as GameEntities.HOCollected;
		}

		public void Tick()
		{
			if (Owner.Enabled)
			{
				if (GameMap.Instance.Cursor == "ydochka.png")
				{
					util.ObjectEnable(Owner.TextUserData);
				}
				else
				{
			
					Ray ray = RendererWorld.Instance.DefaultCamera.GetCameraToViewportRay(EngineApp.Instance.MousePosition);
					// A NaN direction leaves no usable ray, so this tick is skipped.
					if(float.IsNaN(ray.Direction.X))
						return;

					bool found = false;
					// Returning false from the callback stops the search once the owner is hit;
					// returning true keeps it going.
					Map.Instance.GetObjects(ray, delegate(MapObject obj, float scale)
					{
						if(obj == Owner)
						{
							found = true; return false;
						}

						return true;
					});
					
					if (found)
					{
						// Status works as a latch, going from 0 to 1 on enter and from 1 to 0 on
						// leave, so the path is set once per change rather than on every tick.
						if (monkey != null && monkey.Status == 0)
						{
							monkey.MoveOnPath = MoveTypes.SetPathcam1;
							monkey.Status = 1;
							util.ObjectDisable(Owner.TextUserData);
						}
					}
					else
					{
						if (monkey != null && monkey.Status == 1)
						{
							monkey.MoveOnPath = MoveTypes.BackWay; // BackWay
							monkey.Status = 0;

						}
					}
				}
			}
		}

	}

}
