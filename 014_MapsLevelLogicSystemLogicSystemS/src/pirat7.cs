/*
 * Drives a pirat object that is launched from the catapult "Katapulta_0". Status holds its state:
 * 0 is waiting on the catapult, 1 is in flight and 2 is collected. DoAction detaches the object
 * from the catapult, throws it and starts the flight timer. Tick then counts flight time and
 * spawns a splash when the object drops into the water. After 5 seconds, or once the object falls
 * below Z -15, Tick either finishes the step, if Collected was set (region2 sets it), or calls
 * AttachToKatapulta to put a fresh copy on the catapult and removes this one. PostCreated hooks
 * body_collision onto every body.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	using Engine;
	using Engine.EntitySystem;
	using Engine.Renderer;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.FileSystem;
	using GameEntities;
	using Engine.PhysicsSystem;

	public class pirat7 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//auto generated code
		GameEntities.HOCollected __ownerEntity;
		public pirat7( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					Click();
			};
			ownerEntity.DoAction += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					DoAction();
			};
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					Tick();
			};
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		//auto generated code

		[FieldSerialize]
		public float localTime = 0;

		/// <summary>
		/// Each collision scales the "Pirat" body's velocities by 0.1. For example, a speed of 20
		/// becomes 2, then 0.2, then 0.02. At that point the speed is below 0.1, and the handler is
		/// removed from every body, so later contacts no longer slow it.
		/// </summary>
		void body_collision(ref CollisionEvent collisionEvent)
		{
			Body pobj = Owner.PhysicsModel.GetBody("Pirat");
			if (pobj != null)			
			{
				pobj.LinearVelocity *= 0.1f;
				pobj.LinearDamping = 0;
				pobj.AngularVelocity *= 0.1f;
				pobj.AngularDamping = 0;
				if (pobj.LinearVelocity.Length() < 0.1f)
				{
					// delete collision delegates
					if (Owner.PhysicsModel != null)
					{
						foreach (Body body in Owner.PhysicsModel.Bodies)
						{
							body.Collision -= new Body.CollisionDelegate(body_collision);
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Only reacts while the pirat is waiting (Status 0). It plays a spoken line, hides the
		/// matching "Question_" marker and disables the owner.
		/// </summary>
		public void Click()
		{
			if (Owner.Status == 0)
			{
				GameUtil.Say("Fury", "pirat13a_me");
				GameUtil.ObjectHide("Question_" + Owner.Name);
				Owner.Enabled = false;
			}
		}

		/// <summary>
		/// Runs only when the catapult exists and is disabled, which DoAction does on launch. It
		/// creates a new "PiratPhysics" object with this same logic class and mounts it as alias
		/// "Yadro", 2 units above the catapult. It then re-arms the catapult with Status 1 and
		/// hides the current owner.
		/// </summary>
		public void AttachToKatapulta()
		{
			HOKatapulta kata = (HOKatapulta)Engine.EntitySystem.Entities.Instance.GetByName("Katapulta_0");
			if ((kata != null) && (kata.Enabled == false))
			{
				//katapulta привязан и неактивен
				MapObjectAttachedMapObject AttachedMapObject = new MapObjectAttachedMapObject();
				HOCollected pirat = Engine.EntitySystem.Entities.Instance.Create("PiratPhysics", Map.Instance) as HOCollected;

				if (AttachedMapObject != null && pirat != null)
				{
					pirat.Visible = true;
					// PostCreate is called after LogicClass is set, so the new copy's PostCreated
					// also hooks up its collision handler.
					pirat.LogicClass = Engine.EntitySystem.LogicSystemManager.Instance.MapClassManager.GetByName("pirat7");
					pirat.PostCreate();

					AttachedMapObject.MapObject = pirat;
					AttachedMapObject.Alias = "Yadro";
					AttachedMapObject.DetachOnOwnerDestroy = true;
					AttachedMapObject.PositionOffset = new Vec3(0, 0, 2);

					kata.Attach(AttachedMapObject);
					kata.Enabled = true;
					kata.RecalcRotation();
					kata.Status = 1;

					Owner.Enabled = false;
					Owner.Visible = false;			
					// Velocities are cleared and the body is made static, so the copy rides the
					// catapult without falling.
					Body body = pirat.PhysicsModel.GetBody("Pirat");
					if (body != null)
					{
						body.Static = false;
						body.LinearVelocity = new Vec3(0f, 0f, 0f);
						body.LinearDamping = 0;
						body.AngularVelocity = new Vec3(0f, 0f, 0f);
						body.AngularDamping = 0;
						body.Static = true;
					}
				}
			}
		}

		public void DoAction()
		{
			Body body = Owner.PhysicsModel.GetBody("Pirat");
			
			HOKatapulta kata = null;
			kata = (HOKatapulta)Engine.EntitySystem.Entities.Instance.GetByName("Katapulta_0");
			if (kata != null)
			{
				MapObjectAttachedMapObject AttachedMapObject = kata.GetAttachedObjectByAlias("Yadro") as MapObjectAttachedMapObject;
				MapObjectAttachedLight lamp = kata.GetAttachedObjectByAlias("Helper") as MapObjectAttachedLight;

				// Nothing happens unless both the body and the "Yadro" attachment exist, so a
				// second call after the launch does nothing.
				if (body != null && AttachedMapObject != null)
				{
					kata.Detach(AttachedMapObject);
					Quat rotation = AttachedMapObject.RotationOffset;
					AttachedMapObject = null;

					kata.Enabled = false;

					body.Static = false;
					body.LinearVelocity = new Vec3(0, 0, 0);
					body.LinearDamping = 0;
					body.AngularVelocity = new Vec3(0, 0, 0);
					body.AngularDamping = 0;
					// The body ends up dynamic with zero velocity and damping before the push.
					body.Static = true;
					body.Static = false;

					// The throw direction is local Y rotated by the attachment's rotation offset,
					// with Z then negated. For example, a rotated (0, 0.6, 0.8) becomes (0, 0.6,
					// -0.8), giving a force of (0, 16800, -22400).
					Vec3 vec = new Vec3(0, 1f, 0);
					vec *= rotation;
					vec.Z *= -1;
					body.AddForce(ForceType.GlobalAtLocalPos, 0, vec * 28000, new Vec3(0, 0, 0));

					Owner.Status = 1;
					localTime = 0;
					//присоединяем таймер 
					Owner.AddTimer();
					Owner.PlaySound("HO/Sounds/pirates_island_seaman.ogg");
				}
			}
		}

		public void Tick()
		{
			if (Owner.Status == 1)
			{
				localTime += Engine.EntitySystem.Entity.TickDelta;
				// On timeout with Collected set, the step completes: the camera is switched, the
				// captain is enabled and Status becomes 2. Otherwise the object is reset through a
				// fresh copy and then destroyed.
				if (localTime > 5 || Owner.Position.Z < -15)
				{				
					if (Owner.Collected)
					{
						GameMap.Instance.AddScreenMessage("setCamera:" + "MapCameraCurve_MainCamera");
						GameUtil.Exec("Skip hide");
						Owner.Enabled = false;
						Owner.RemoveTimer();
						GameUtil.ObjectEnable("Capitan_0");
						GameUtil.ObjectSetStatus("Capitan_0", 1);
						Owner.Status = 2;																
						GameUtil.StepProgress();
						GameUtil.StrikeoutNote("h1");
					}
					else
					{
						Owner.Status = 0;
						AttachToKatapulta();
						Owner.Die();
					}
				}

				Vec3 position = Owner.Position;
				// A splash is spawned only on the tick where the object crosses Z -3.18 going
				// down. It appears only if a ray cast upward from the object hits "l7_Water_0".
				// The callback returns false after the first match so that only one splash is
				// made.
				if (position.Z < -3.18)
				{
					if (Owner.OldPosition.Z > -3.18)
					{
						Ray ray = new Ray(Owner.Position, new Vec3(0, 0, 1));
						Map.Instance.GetObjects(ray, delegate(MapObject obj, float scale)
							{
								if (obj.Name == "l7_Water_0")
								{
									HOCollected waterSplash = (HOCollected)Engine.EntitySystem.Entities.Instance.Create("HOWaterSplash", Map.Instance);
									waterSplash.Position = Owner.Position;
									waterSplash.LogicClass = Engine.EntitySystem.LogicSystemManager.Instance.MapClassManager.GetByName("explose");
									waterSplash.AddTimer();
									waterSplash.PostCreate();
									return false;
								}
								return true;
							});
					}
				}
			}
		}

		public void PostCreated(bool loaded)
		{
			// add collision delegates
			if (Owner.PhysicsModel != null)
			{
				foreach (Body body in Owner.PhysicsModel.Bodies)
				{
					body.Collision += new Body.CollisionDelegate(body_collision);
				}
			}
		}
	}
}
