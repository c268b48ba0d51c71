/*
 * Handles one frog in a bridge puzzle. A click while the cursor shows brevno.png disables the frog
 * and plays its Jump animation. For the five known frog names it also disables an island object,
 * starts the frog on its path, shows a plank and removes the item from the inventory. Any other
 * cursor only gets a spoken hint. TrackFinished splashes the water and hides and collects the
 * frog; once all of Frog06 to Frog10 are collected, it unlocks Frog00 and clears the frog notes.
 */
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.PhysicsSystem;
using Engine.UISystem;
using Engine.EntitySystem.LogicSystem;
using GameCommon;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class frogs : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public frogs(GameEntities.HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.TrackFinished += delegate(GameEntities.Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					TrackFinished();
			}; 
			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			}; 
		}		

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		
		public void TrackFinished()
		{
			Vec3 _pos;
			GameEntities.WaterPlane waterPlane;
				
			_pos = Owner.Position;
			// The splash keeps the frog's X and Y but uses a fixed height, so it lands at that
			// level whatever height the frog ends at.
			_pos.Z = -1.362205f;
		
			// Without an entity named Water, the splash is skipped but the frog is still hidden
			// and counted.
			waterPlane = Entities.Instance.GetByName("Water") as GameEntities.WaterPlane;
			if (waterPlane != null) 
			{
				waterPlane.CreateSplash(WaterPlaneType.SplashTypes.Small, _pos);
			}
			
			Owner.Visible = false;
			Owner.Collected = true;
			
			util.StepProgress();

			string[] _arr = new string[] 
			{ 
				"Frog06", "Frog07", "Frog08", "Frog09", "Frog10", 
			};		
			// Only existing entities that are collected are counted, so the threshold of 5 needs
			// every one of the five listed frogs.
			int _cnt = util.CollectedItemsCount( _arr );
			if (_cnt >= 5)
			{
				util.ObjectSetStatus("Frog00", 2);
				util.ObjectShow("Question_1");
				util.ObjectEnable("Frog00");
				
				util.AvatarHelp( "speak_frog2" );
				util.StrikeoutNotes( "1frogs" );
				util.RemoveNotes( "1frogs" );
				
				util.Say( "say_frog" );
			}
			else
			{
				// Example: with three collected, the note under key 1frogs gets the translated
				// text for save_frogs3.
				util.AddMiddleNote( "1frogs", "save_frogs" + _cnt );
			}
		}


		public void Click()
		{
			if (GameMap.Instance.IsCursor("brevno.png"))
			{
				util.ObjectDisable( Owner.Name );
				util.ObjectSetAnimation( Owner.Name, "Jump" );

				// Names outside these five are still disabled, animated and given a progress step,
				// but they get no plank, path move or inventory removal.
				if (Owner.Name == "Frog06")
				{
					util.ObjectDisable( "Ostrov1" );
					util.ObjectMoveOnPath( "Frog06", GameEntities.MoveTypes.Player );
					util.ObjectShow("Doska01");
					GameMap.Instance.AddScreenMessage("inv_remove:brevno.png");
				}
				else if (Owner.Name == "Frog07")
				{
					util.ObjectDisable( "Ostrov2" );
					util.ObjectMoveOnPath( "Frog07", GameEntities.MoveTypes.Player );
					util.ObjectShow("Doska03");
					GameMap.Instance.AddScreenMessage("inv_remove:brevno.png");
				}
				else if (Owner.Name == "Frog08")
				{
					util.ObjectDisable( "Ostrov3" );
					util.ObjectMoveOnPath( "Frog08", GameEntities.MoveTypes.Player );
					util.ObjectShow("Doska04");
					GameMap.Instance.AddScreenMessage("inv_remove:brevno.png");
				}
				else if (Owner.Name == "Frog09")
				{
					util.ObjectDisable( "Ostrov4" );
					util.ObjectMoveOnPath( "Frog09", GameEntities.MoveTypes.Player );
					util.ObjectShow("Doska05");
					GameMap.Instance.AddScreenMessage("inv_remove:brevno.png");
				}
				else if (Owner.Name == "Frog10")
				{
					util.ObjectDisable( "Ostrov5" );
					util.ObjectMoveOnPath( "Frog10", GameEntities.MoveTypes.Player );
					util.ObjectShow("Doska02");
					GameMap.Instance.AddScreenMessage("inv_remove:brevno.png");
				}
				
				// TrackFinished also steps progress, so a frog that goes through both handlers
				// counts twice.
				util.StepProgress();
			}
			else
			{
				util.Say( "build_bridge" );
			}
		}
	}
}
