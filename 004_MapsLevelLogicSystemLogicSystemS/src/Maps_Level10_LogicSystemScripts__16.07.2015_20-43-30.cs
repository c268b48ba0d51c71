/*
 * Loads a new projectile into the HOKatapulta named Katapulta_0 when the player clicks the enabled
 * owner, after switching to the katapultaCamera view and showing the Katapulta window.
 * attachToKatapulta creates a "Spear" entity with the yadro logic class and attaches it under the
 * alias "Yadro" with the HelperNew helper's rotation. It holds the new entity's body static and
 * sets the catapult's Status to 1; yadro.DoAction later detaches it by that alias and sets Status
 * back to 0.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	//LogicClassDescription for class 'katapulta'
	public class katapulta : LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public katapulta( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
			{
				if( LogicSystemManager.Instance != null )
					Render( camera );
			};
			
		}
		
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		
		public void Click()
		{
			if (Owner.Enabled)
			{
				GameEntities.GameMap.Instance.AddScreenMessage("setCamera:katapultaCamera");
				GameEntities.GameMap.Instance.ShowWindow("Katapulta");
				attachToKatapulta();
				 util.Exec("Skip katapulta");

			}
		}
		
		public void attachToKatapulta()
		{
			GameEntities.HOKatapulta katapulta = (GameEntities.HOKatapulta)Entities.Instance.GetByName("Katapulta_0");

			// Only Status 0 loads. This method sets 1 and yadro.DoAction sets 0 after firing, so a
			// second click cannot stack projectiles.
			if (katapulta != null && katapulta.Status == 0)
			{
				Engine.MapSystem.MapObjectAttachedMapObject attachedObject = new Engine.MapSystem.MapObjectAttachedMapObject();
				GameEntities.HOCollected yadroNew = Entities.Instance.Create("Spear", Engine.MapSystem.Map.Instance) as GameEntities.HOCollected;
				Engine.MapSystem.MapObjectAttachedHelper attachedHelper = katapulta.GetAttachedObjectByAlias("HelperNew") as Engine.MapSystem.MapObjectAttachedHelper;
				if (attachedObject != null && yadroNew != null && attachedHelper != null)
				{
					Vec3 pos;
					Quat rot;
					Vec3 scl;
					attachedHelper.GetGlobalTransform(out pos, out rot, out scl);
			
					yadroNew.Position = Owner.Position;
					yadroNew.Rotation = rot;
					yadroNew.Visible = true;
					// Set before PostCreate; yadro hooks the body's Collision event and resets its
					// flags in its PostCreated handler.
					yadroNew.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName("yadro");
					yadroNew.PostCreate();

					attachedObject.MapObject = yadroNew;
					attachedObject.Alias = "Yadro";
					attachedObject.DetachOnOwnerDestroy = true;
					attachedObject.PositionOffset = new Vec3( 0.0f, 0.0f, 0.0f);
					katapulta.Attach(attachedObject);
					katapulta.RecalcRotation();

	                katapulta.Status = 1;
					
					
					Engine.PhysicsSystem.Body body = yadroNew.PhysicsModel.GetBody("body1");
					if (body != null)
					{
						// Motion is cleared while the body is dynamic, then the body is made
						// static so it stays still on the catapult until DoAction releases it.
						body.Static = false;
						body.LinearVelocity = new Vec3(0.0f, 0.0f, 0.0f);
						body.LinearDamping = 0.0f;
						body.AngularVelocity = new Vec3(0.0f, 0.0f, 0.0f);
						body.AngularDamping = 0.0f;
						body.Static = true;
					}
				}
		
			}
		}
		
		public void Render(Engine.Renderer.Camera camera)
		{
		}
	}
}
