/*
 * Drives a hover zone that, each tick while enabled, casts a ray from the camera through the
 * mouse. On entering hover it sends the linked monkey once around its path, and for GeoSphere_3 or
 * GeoSphere_1 it also sends a named box and starts that box's timer. On leaving hover it sends
 * them around twice and resets their Status. Holding the banan.png cursor instead enables the
 * object named in TextUserData. PostCreated looks up the monkey by that same name.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.Renderer;
using Engine.FileSystem;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic for the map object type "mouseRegion".
	/// </summary>
	public class mouseRegion : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Set in PostCreated; it stays null if no HOCollected has that name, and hover changes are
		/// then ignored.
		/// </summary>
		public HOCollected monkey;

		public mouseRegion( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};

			ownerEntity.Tick += delegate( Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Tick();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void PostCreated( bool loaded )
		{
			Owner.AddTimer();

			monkey = Entities.Instance.GetByName(Owner.TextUserData) as HOCollected;
		}

		public void Tick()
		{
			if( Owner.Enabled )
			{
				string cursor = GameMap.Instance.Cursor;

				// While the banana cursor is held, the hover test is skipped for this tick.
				if(cursor == "banan.png")
				{
					GameUtil.ObjectEnable(Owner.TextUserData);
					return;
				}

				Ray ray = RendererWorld.Instance.DefaultCamera.GetCameraToViewportRay(EngineApp.Instance.MousePosition);
				// A NaN direction gives no usable ray, so nothing changes this tick.
				if (float.IsNaN(ray.Direction.X))
					return;

				bool found = false;

				// The callback returns false as soon as Owner is hit and true for any other
				// object.
				Map.Instance.GetObjects(ray, delegate(MapObject obj, float scale) {
					if( obj == Owner )
					{
						found = true;
						return false;
					}
					return true;
				});

				if(found)
				{
					// Status works as a latch, 0 to 1 on hover and 1 to 0 on leaving, so each
					// motion starts once per transition and not on every tick.
					if(monkey != null && monkey.Status == 0)
					{
						monkey.MoveOnPath = MoveTypes.CircularOnce;
						monkey.Status = 1;

						GameUtil.ObjectDisable(Owner.TextUserData);

						if(Owner.Name == "GeoSphere_3")
						{
							HOCollected meridian0 = Entities.Instance.GetByName("l7_Box11_0") as HOCollected;
							if(meridian0 != null && meridian0.Status == 0)
							{
								meridian0.MoveOnPath = MoveTypes.CircularOnce;
								meridian0.Status = 1;
								meridian0.AddTimer();
							}
						}
						else if(Owner.Name == "GeoSphere_1")
						{
							HOCollected meridian1 = Entities.Instance.GetByName("l7_Box10_0") as HOCollected;
							if(meridian1 != null && meridian1.Status == 0)
							{
								meridian1.MoveOnPath = MoveTypes.CircularOnce;
								meridian1.Status = 1;
								meridian1.AddTimer();
							}
						}
					}
				}
				else
				{
					if(monkey != null && monkey.Status == 1)
					{
						monkey.MoveOnPath = MoveTypes.CircularTwice;
						monkey.Status = 0;

						if(Owner.Name == "GeoSphere_3")
						{
							HOCollected meridian0 = Entities.Instance.GetByName("l7_Box11_0") as HOCollected;
							if(meridian0 != null && meridian0.Status == 1)
							{
								meridian0.MoveOnPath = MoveTypes.CircularTwice;
								meridian0.Status = 0;
							}
						}
						else if(Owner.Name == "GeoSphere_1")
						{
							HOCollected meridian1 = Entities.Instance.GetByName("l7_Box10_0") as HOCollected;
							if(meridian1 != null && meridian1.Status == 1)
							{
								meridian1.MoveOnPath = MoveTypes.CircularTwice;
								meridian1.Status = 0;
							}
						}
					}
				}
			}
		}
	}
}
