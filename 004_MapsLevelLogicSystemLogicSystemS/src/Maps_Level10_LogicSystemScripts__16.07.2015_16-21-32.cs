/*
 * Controls a launched projectile. DoAction detaches it from the HOKatapulta named Katapulta_0 and
 * fires its body along the launch helper's Y axis. The Collision handler hooked in PostCreated
 * flags a stop, and for the tree a tree hit as well. Tick freezes the body, kills the owner two
 * seconds after launch or after the latest hit, and runs the tree-hit follow-up once. A localTimer
 * of -1 means no countdown is running.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	//LogicClassDescription for class 'yadro'
	public class yadro : LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public yadro( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.DoAction += delegate(GameEntities.Dynamic __entity)
			{
				if( LogicSystemManager.Instance != null )
					DoAction();
			};
			ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
			{
				if (LogicSystemManager.Instance != null)
					PostCreated(loaded);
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

		public bool isStatic=false;
		public float localTimer;
		public bool isMult = false;
		private bool isMultDone = false;
		
		/// <summary>
		/// Zeroes body1's motion, then sorts the other body. The tree flags a stop and a tree hit
		/// and disables Katapulta_0; another body1 changes nothing; anything else flags a stop.
		/// </summary>
		private void body_Collision(ref Engine.PhysicsSystem.CollisionEvent collisionEvent)
        {
            Engine.PhysicsSystem.Body thisBody = collisionEvent.ThisShape.Body;
            Engine.PhysicsSystem.Body otherBody = collisionEvent.OtherShape.Body;
			if (thisBody.Name == "body1" )
			{
				thisBody.LinearVelocity = new Vec3(0, 0, 0);
				thisBody.LinearDamping = 0;
				thisBody.AngularVelocity = new Vec3(0, 0, 0);
				thisBody.AngularDamping = 0;
			}
			if (otherBody.Name == "l10_BIGtree_0")
			{
				isStatic = true;
				isMult = true;
				util.ObjectDisable("Katapulta_0");
			    return;
			}
			if (otherBody.Name == "body1")
			{
				return;
			}
			isStatic = true;
		}
		
		public void DoAction()
		{
			Engine.PhysicsSystem.Body body = Owner.PhysicsModel.GetBody("body1");
			GameEntities.HOKatapulta katapulta = null;
			katapulta = (GameEntities.HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
			
			if ( katapulta != null)
			{
				Engine.MapSystem.MapObjectAttachedMapObject attachedObject = katapulta.GetAttachedObjectByAlias("Yadro") as Engine.MapSystem.MapObjectAttachedMapObject;
				Engine.MapSystem.MapObjectAttachedHelper attachedHelper = katapulta.GetAttachedObjectByAlias("HelperNew") as Engine.MapSystem.MapObjectAttachedHelper;
				// Fires only when body1, the "Yadro" attachment and the "HelperNew" helper all
				// exist; the catapult is then reset to Status 0 and disabled.
				if (body != null && attachedObject != null && attachedHelper != null)
				{
					katapulta.Detach(attachedObject);
					katapulta.Status = 0;
					katapulta.Enabled = false;
					Vec3 pos;
					Quat rot;
					Vec3 scl;
					attachedHelper.GetGlobalTransform(out pos, out rot, out scl);
	
					attachedObject = null;
					
					body.Static = false;

					// Rotates the unit Y axis into the helper's frame; with an identity rotation
					// the velocity is (0, 100, 0).
					Vec3 force = new Engine.MathEx.Vec3(0, 1, 0) * rot;

						body.LinearVelocity = force * 100;
					body.LinearDamping = 0;
					body.AngularVelocity = new Vec3(0, 0, 0);
					body.AngularDamping = 0;
					Owner.Status = 1;
					localTimer = 0.0f;
                    Owner.AddTimer();
				}

			}		
		}
		
		public void PostCreated( bool loaded )
		{
			Engine.PhysicsSystem.Body body = Owner.PhysicsModel.GetBody("body1");
			if (body != null)
			    body.Collision += body_Collision;
			isStatic = false;
			isMult = false;
			isMultDone = false;
			localTimer = -1.0f;

		}

		public void Tick()
		{
			Engine.PhysicsSystem.Body body = Owner.PhysicsModel.GetBody("body1");
			// Each stop restarts the countdown at zero, so removal comes two seconds after the
			// latest hit.
			if (isStatic && body != null)
			{
				isStatic = false;
				body.Static = true;
				localTimer = 0.0f;
			}
			if (localTimer >= 0.0f)
			{

				localTimer += Entity.TickDelta;
				// Past two seconds the owner dies. If no tree hit was recorded, Katapulta_0 is
				// re-enabled and util.Say runs with "missing".
				if (localTimer > 2.0f)
				{
					Owner.Die();
                    
                    if (!isMult)
                    {
						util.ObjectEnable("Katapulta_0");
						util.Say("missing");
				    }
				}
			}

			// isMult is set only by a tree hit. This block then runs once, on the first tick
			// after it is set.
			if (isMult && !isMultDone)
			{
				isMultDone = true;
				mult();
				util.Exec("Skip hide");
				util.StrikeoutNote("b5");
				util.RemoveNotes("b");
			}
		}

		public void mult()
		{
			// Dispatches to the designer-defined method mult of the map's yadro logic class,
			// executed on this object with no arguments.
			LogicClass tipa = LogicSystemManager.Instance.MapClassManager.GetByName("yadro");
			LogicDesignerMethod method = (LogicDesignerMethod)tipa.GetMethodByName("mult");
			method.Execute(this, new object[]{});
		}
		public void setCamera()
		{
			// Switches to Camera_2 by screen message, hides the owner, enables the three l10_Gerl
			// objects, and swaps Katapulta_0 for a shown but disabled l10_Katapulta_0.
			GameEntities.GameMap.Instance.AddScreenMessage("setCamera:Camera_2");

			Owner.Visible = false;
			util.ObjectEnable("l10_Gerl_0");
			util.ObjectEnable("l10_Gerl-2_0");
			util.ObjectEnable("l10_Gerl-3_0");
			util.ObjectShow("Question_girl");
			util.AvatarHelp("speak_girl");
			util.ObjectDisable("Katapulta_0");
			util.ObjectHide("Katapulta_0");
			util.ObjectShow("l10_Katapulta_0");
			util.ObjectDisable("l10_Katapulta_0");
		}
	}
}
