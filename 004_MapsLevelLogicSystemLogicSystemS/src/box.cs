/*
 * Script logic for a collectable box that explodes. When the owner's DoAction event fires, it
 * removes the body named body1 and wakes the physics bodies of each map object within 10 units. It
 * then spawns an l10Explosion at the box and kills the box. When the owner is being destroyed,
 * Destroying counts how many of 42 named boxes can still be found by name. Once at most one is
 * left, it advances progress and swaps the cannon for the pandas. Both handlers run only while
 * LogicSystemManager.Instance is non-null.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class box : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public box( GameEntities.HOCollected ownerEntity ) : base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.DoAction += delegate ( GameEntities.Dynamic  __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					DoAction();
				}
			};
			ownerEntity.Destroying += delegate ( Engine.EntitySystem.Entity  __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Destroying();
				}
			};
		}
		
		public new GameEntities.HOCollected Owner
		{
			get{ return __ownerEntity; }
		}
		
		public void DoAction()
		{
			// GetBody can return null when the model has no body of that name, so the body is
			// destroyed only when one was found.
			Engine.PhysicsSystem.Body b = Owner.PhysicsModel.GetBody("body1");
			
			if (b != null)
			{
				Owner.PhysicsModel.DestroyBody(b);
			}
			
			float radius = 10.0f;

			Engine.MathEx.Sphere surroundingSphere = new Engine.MathEx.Sphere(Owner.Position, radius);

			// Setting Sleeping to false on every body in the sphere makes resting neighbours take
			// part in the physics step again, so they react to the blast.
			Engine.MapSystem.Map.Instance.GetObjects(surroundingSphere,
				delegate(Engine.MapSystem.MapObject obj)
				{
					if( obj.PhysicsModel != null )
					{
						foreach( Engine.PhysicsSystem.Body body in obj.PhysicsModel.Bodies )
							body.Sleeping = false;
					}
				});

			// The cast expects Create to return a MapObject, and the explosion is only placed and
			// finished when Create returned non-null.
			Engine.MapSystem.MapObject explosion = (Engine.MapSystem.MapObject)Engine.EntitySystem.Entities.Instance.Create(
				"l10Explosion", Engine.MapSystem.Map.Instance );

			if( explosion != null )
			{
				explosion.Position = Owner.Position;
				explosion.PostCreate();
			}

			// Die comes last, because Owner.Position is still read above to place the sphere and
			// the explosion.
			Owner.Die();		
		}
		
		public void Destroying()
		{
			string[] list_siuti = new string[] { "l10_Box04_0",
												 "l10_Box06_0",
												 "l10_Box07_0",
												 "l10_Box08_0",
												 "l10_Box09_0",
												 "l10_Box10_0",
												 "l10_Box138_0",
												 "l10_Box139_0",
												 "l10_Box140_0",
												 "l10_Box141_0",
												 "l10_Box15_0",
												 "l10_Box16_0",
												 "l10_Box17_0",
												 "l10_Box19_0",
												 "l10_Box22_0",
												 "l10_Box23_0",
												 "l10_Box24_0",
												 "l10_Box25_0",
												 "l10_Box28_0",
												 "l10_Box29_0",
												 "l10_Box33_0",
												 "l10_Box34_0",
												 "l10_Box35_0",
												 "l10_Box36_0",
												 "l10_Box37_0",
												 "l10_Box38_0",
												 "l10_Box39_0",
												 "l10_Box40_0",
												 "l10_Box41_0",
												 "l10_Box42_0",
												 "l10_Box43_0",
												 "l10_Box44_0",
												 "l10_Box45_0",
												 "l10_Box46_0",
												 "l10_Box47_0",
												 "l10_Box50_0",
												 "l10_Box52_0",
												 "l10_Box54_0",
												 "l10_Box55_0",
												 "l10_Box56_0",
												 "l10_Box59_0",
												 "l10_Box60_0",
												};
			// A name counts as remaining only if GetByName returns an HOCollected. A null result,
			// or an entity of another type, is treated as already gone.
			int rest = 0;
			
			foreach(string name in list_siuti)
            {
            	GameEntities.HOCollected ho = Engine.EntitySystem.Entities.Instance.GetByName(name) as GameEntities.HOCollected;
            	
            	if (ho != null)
            		rest++;
            }
            
            // One remaining box is still enough. With 42 names and 41 no longer found, rest is 1
            // and the scene switch runs.
            if (rest <= 1)
            {
				util.StepProgress();
            	util.Exec("Skip hide");
            	
            	util.ObjectHide("l10HOCannon");
            	util.ObjectDisable("l10HOCannon");			 
            	
            	util.ObjectShow("l10_Pyshka01_0");
            	util.ObjectDisable("l10_Pyshka01_0");
				
				util.ObjectEnable("l10_Panda1_0");
				util.ObjectEnable("l10_Panda2_0");
				
				GameEntities.GameMap.Instance.AddScreenMessage("CloseCannonWindow");
				
				util.StrikeoutNote("g1");
				// Note g1 is struck out before the whole g group is removed.
				util.RemoveNotes("g");
				
				util.AvatarHelp("speak_panda");
            }
		}
	}
}
