/*
 * Drives a staged sequence on the owner's Status, from 0 up to 7. Each click checks the item on
 * the cursor and either advances the stage or plays a hint line. Stages 1 and 2 count deliveries
 * in the serialized count field, nine weapons and then four magnets, before moving on. Most
 * transitions disable the owner and enable King_0. PostCreated, also subscribed in the
 * constructor, reapplies the material change made on reaching Status 6 when a world is loaded.
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.UISystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class robot : LogicEntityObject
	{
		HOCollected __ownerEntity;
		/// <summary>
		/// Serialized so the number of deliveries in the current stage survives a save and load. It
		/// is reset to 0 after the ninth weapon so that stage 2 counts magnets from zero.
		/// </summary>
		[Entity.FieldSerialize]
		public int count = 0;

		public robot( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;


			//subscribe on HOCollected events

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();

			};

			// This second handler forwards the loaded flag to PostCreated, under the same logic
			// manager check as Click.
			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );

			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}


		//AUTODOCSTART
		public void Click()
		{
			// Status 0 is the first contact. It plays a line, moves to Status 1 and disables the
			// owner without looking at the cursor.
			if( Owner.Status == 0 )
			{
				LevelScriptHelpers.SayNPC( "Robot", "robot1a" );
				Owner.Status = 1;
				LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );
				Owner.Enabled = false;
				return;
			}

			if( Owner.Status == 1 )
			{
				if( GameMap.Instance.IsCursor( "sword1.png" ) )
				{
					LevelScriptHelpers.ObjectShowRandomMesh( "l5Robot_0", "Sword" );
					GameMap.Instance.AddScreenMessage( "inv_remove:sword1.png" );
					LevelScriptHelpers.StepProgress();
				}
				else if( GameMap.Instance.IsCursor( "spear1.png" ) )
				{
					LevelScriptHelpers.ObjectShowRandomMesh( "l5Robot_0", "Spear" );
					GameMap.Instance.AddScreenMessage( "inv_remove:spear1.png" );
					LevelScriptHelpers.StepProgress();
				}
				else if( GameMap.Instance.IsCursor( "topor1.png" ) )
				{
					LevelScriptHelpers.ObjectShowRandomMesh( "l5Robot_0", "Topor" );
					GameMap.Instance.AddScreenMessage( "inv_remove:topor1.png" );
					LevelScriptHelpers.StepProgress();
				}
				else
				{
					LevelScriptHelpers.Say( "use_weapon" );
					return;
				}
				// Reached only when one of the three weapons was on the cursor. The count goes up
				// before the line is chosen, so the first weapon plays "robot2_1" and the ninth
				// plays "robot2_9".
				count++;
				LevelScriptHelpers.SayNPC( "Robot", "robot2_" + count );

				// After nine deliveries the stage ends: Status becomes 2 and count returns to 0.
				// l5klaksa_0, if found, is made visible and given a timer and cycled path
				// movement.
				if( count == 9 )
				{
					LevelScriptHelpers.ObjectEnable( "King_0" );
					Owner.Status = 2;
					Owner.Enabled = false;
					count = 0;

					HOCollected klaksa = Entities.Instance.GetByName( "l5klaksa_0" ) as HOCollected;
					if( klaksa != null )
					{
						klaksa.Visible = true;
						klaksa.AddTimer();
						klaksa.MoveOnPath = MoveTypes.Cycled;
					}
					LevelScriptHelpers.AvatarHelp( "speak_king" );
					return;
				}
			}
			else if( Owner.Status == 2 )
			{
				if( GameMap.Instance.IsCursor( "magnit1.png" ) )
				{
					LevelScriptHelpers.ObjectShowRandomMesh( "l5Robot_0", "Magnit" );
					GameMap.Instance.AddScreenMessage( "inv_remove:magnit1.png" );
					// Here the line is chosen before the increment. With count at 0 after the
					// reset, the first magnet plays "robot3_0" and the fourth plays "robot3_3".
					LevelScriptHelpers.SayNPC( "Robot", "robot3_" + count );
					count++;
					LevelScriptHelpers.StepProgress();

					// The fourth magnet moves Status to 3 and turns on the Iskri particles, which
					// the Status 6 branch later hides.
					if( count == 4 )
					{
						LevelScriptHelpers.ObjectEnable( "King_0" );
						Owner.Status = 3;
						Owner.Enabled = false;
						LevelScriptHelpers.ObjectShowParticles( "l5Robot_0", "Iskri" );
						LevelScriptHelpers.AvatarHelp( "speak_king" );
						return;
					}
				}
				else
				{
					LevelScriptHelpers.Say( "use_magnit" );
					return;
				}
			}
			else if( Owner.Status == 3 )
			{
				if( GameMap.Instance.IsCursor( "kastrula2.png" ) )
				{
					GameMap.Instance.AddScreenMessage( "inv_remove:kastrula2.png" );
					LevelScriptHelpers.SayNPC( "Robot", "robot4a" );
					LevelScriptHelpers.ObjectEnable( "King_0" );
					Owner.Status = 4;
					Owner.Enabled = false;
					LevelScriptHelpers.ObjectShowParticles( "l5Robot_0", "Smoke" );
					LevelScriptHelpers.AvatarHelp( "speak_king" );
					LevelScriptHelpers.StrikeoutNote( "d1" );
					LevelScriptHelpers.AddSmallNote( "d9", "\n" );
					LevelScriptHelpers.StepProgress();
					return;
				}
				else
				{
					LevelScriptHelpers.Say( "use_water" );
					return;
				}
			}
			else if( Owner.Status == 4 )
			{
				if( GameMap.Instance.IsCursor( "brevno1.png" ) )
				{
					LevelScriptHelpers.Say( "he_iron" );
					LevelScriptHelpers.ObjectEnable( "l5metla_0" );
					Owner.Status = 5;
					Owner.Enabled = false;
					// Sends "inv_reset" where the other branches send an inv_remove message for
					// just the item used.
					GameMap.Instance.AddScreenMessage( "inv_reset" );
					LevelScriptHelpers.AvatarHelp( "take_metla" );
					LevelScriptHelpers.AddSmallBlackNote( "e4", "metla", 1 );
					LevelScriptHelpers.StepProgress();
					return;
				}
				else
				{
					LevelScriptHelpers.Say( "use_fire" );
					return;
				}
			}
			else if( Owner.Status == 5 )
			{
				if( GameMap.Instance.IsCursor( "metla2.png" ) )
				{
					GameMap.Instance.AddScreenMessage( "inv_remove:metla2.png" );
					// This script stores no record of the material change, so PostCreated
					// reapplies it for Status 6 and above. This transition also leaves
					// Owner.Enabled untouched, unlike the others.
					LevelScriptHelpers.ObjectMeshChangeMaterial( "l5Robot_0", "Robot", "l5_Android1" );
					Owner.Status = 6;
					LevelScriptHelpers.AvatarHelp( "use_brevno" );
					LevelScriptHelpers.StepProgress();
					return;
				}
				else
				{
					LevelScriptHelpers.Say( "use_oil" );
					return;
				}
			}
			else if( Owner.Status == 6 )
			{
				if( GameMap.Instance.IsCursor( "brevno1.png" ) )
				{
					GameMap.Instance.AddScreenMessage( "inv_remove:brevno1.png" );
					Owner.Status = 7;
					Owner.Enabled = false;
					LevelScriptHelpers.SayNPC( "Robot", "expl_error" );
					LevelScriptHelpers.ObjectShowParticles( "l5Robot_0", "Fire" );
					LevelScriptHelpers.ObjectHideParticles( "l5Robot_0", "Iskri" );
					LevelScriptHelpers.ObjectEnable( "King_0" );
					LevelScriptHelpers.AvatarHelp( "speak_king" );
					LevelScriptHelpers.StrikeoutNote( "e1" );
					LevelScriptHelpers.StepProgress();
					return;
				}
				else
				{
					LevelScriptHelpers.Say( "use_fire" );
					return;
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			// Only world-mode loads are handled, and Status 7 is covered by the test of 6 or more.
			// In other serialization modes the material is left as it is.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( Owner.Status >= 6 )
					LevelScriptHelpers.ObjectMeshChangeMaterial( "l5Robot_0", "Robot", "l5_Android1" );
			}
		}

		//AUTODOCEND

	}

}
