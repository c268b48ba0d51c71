/*
 * Drives a staged door object from its owner's Click and DoAction events. Click gives a spoken
 * response and marks the owner collected and disabled, with avatar help chosen by the owner's
 * Status. Each DoAction moves the visible door mesh one stage forward and steps the progress bar.
 * The call that reaches stage 3 also reveals ten fragment objects, disables two cannons and sends
 * Knight02 along its path.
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
	public class door : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		/// <summary>
		/// Current door stage, from 0 to 4, marked for entity field serialization so it is kept
		/// with the entity's saved data.
		/// </summary>
		[Entity.FieldSerialize]
		public int currentState;

		public door(GameEntities.HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			// Both handlers run the logic only while a LogicSystemManager instance exists.
			ownerEntity.Click += delegate(GameEntities.Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			}; 
			ownerEntity.DoAction += delegate(GameEntities.Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					DoAction();
			}; 
		}		

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// Enabled is cleared below, so the message and help run once until something enables
			// the owner again.
			if (Owner.Enabled)
			{
				util.Say("doors_closed");
				Owner.Collected = true;
				Owner.Enabled = false;
				if (Owner.Status == 0)
				{
					util.AvatarHelp("speak_knight");
				}
				else
				{
					util.AvatarHelp("key_brocken");
				}
			
			}
		
		}
		
		public void DoAction()
		{
			string[] _doors = new string[] 
			{ 
				"Oblomok01", "Oblomok02", "Oblomok03", "Oblomok04", "Oblomok05",
				"Oblomok06", "Oblomok07", "Oblomok08", "Oblomok09", "Oblomok10",
			};		
					
			// Example: at stage 1 the mesh alias Door01 on Door00 is hidden and Door02 is shown.
			// At stage 4 nothing changes and no progress is stepped.
			if (currentState < 4)
			{
				util.ObjectHideMesh("Door00", "Door0" + currentState);	
				currentState++;
				util.ObjectShowMesh("Door00", "Door0" + currentState);	
				
				util.StepProgress();
			}
			
			// This is checked after the increment, so it fires only on the call that moves the
			// stage from 2 to 3, not when a saved stage of 3 is advanced to 4.
			if (currentState == 3)
			{
				foreach (string _curGS in _doors)
				{
					HOCollected _gs = Entities.Instance.GetByName( _curGS ) as HOCollected;
					if (_gs != null)
					{
						_gs.ObjectShow();	
						_gs.Enabled = false;
					}
				}

				util.ObjectDisable( "HOCannon_0" );
				util.ObjectDisable( "HOCannon_1" );

				util.Exec("Skip hide");				

				HOCollected _gsobj = Entities.Instance.GetByName("Knight02") as HOCollected;
				if (_gsobj != null)
				{
					util.ObjectSetStatus("Knight01", 3);
					util.ObjectSetStatus("Knight02", 3);
					_gsobj.MoveOnPath = MoveTypes.PlayerInversed;
					_gsobj.RotateOnPath = RotateTypes.Enable;
					_gsobj.AddTimer();
					
					util.StrikeoutNote("3door");
					util.RemoveNote("3door");
				}
			}
		}
	}
}
