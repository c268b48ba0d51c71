using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// 
	/// Type files of this project define a single game logic module.
	/// 
	/// You can define several LogicEntityObjects in order to link objects of this module with other entities.
	/// 
	/// Attach objects to entities via maped.
	/// 
	/// The instances of this module will be created in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be created
	///	
	/// The instances of this module will be deleted in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be deleted
	///		
	/// </summary>
	public class UfoPuzzleStages : LogicEntityObject
	{
		/// <summary>
		/// Drives the saucer's repair chain through Owner.Status; each pair of statuses is one
		/// repair stage.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		UfoPuzzleStages( HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			/////////////////////////////////////////////
			// Events subscription.

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
				{
					return;
				}

				Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Clicked
		/// </summary>
		public void Click()
		{
			// Even statuses (0, 2, 4, 6, 8) announce a stage: show dialogue, move to the following
			// odd status, disable the saucer and ask for the next item. This method never sets an
			// even status itself, so each one is reached only through code outside this class.
			if( Owner.Status == 0 )
			{
				GameUtil.Say( "Suspicion", "tarelka1" );
				Owner.Status = 1;
				GameUtil.ObjectHide( "Question_UFO" );
				// Disabled until the required item is assembled, so repeated clicks cannot replay
				// the announcement.
				Owner.Enabled = false;
				GameMap.Instance.AddScreenMessage( "inv_reset" );
				GameUtil.AvatarHelp( "find_keys" );
			}
			else if( Owner.Status == 1 )
			{
				// Odd statuses wait for the player to use the matching inventory item as the
				// cursor; anything else gives only an error line and leaves the status unchanged.
				if( GameMap.Instance.IsCursor( "keys.png" ) )
				{
					GameUtil.ObjectHide( "Question_UFO" );
					GameMap.Instance.AddScreenMessage( "inv_reset" );
					// Starts the stage's puzzle; the status is not advanced here.
					GameUtil.Exec( "ZamokPuzzle BenzobakPuzzle.gui" );
				}
				else
				{
					GameUtil.Say( "error_ufo1" );
				}
			}
			else if( Owner.Status == 2 )
			{
				GameUtil.Say( "Suspicion", "tarelka2" );
				Owner.Status = 3;
				GameUtil.ObjectHide( "Question_UFO" );
				Owner.Enabled = false;
				GameMap.Instance.AddScreenMessage( "inv_reset" );
				GameUtil.AvatarHelp( "find_tools" );
			}
			else if( Owner.Status == 3 )
			{
				if( GameMap.Instance.IsCursor( "shtyki.png" ) )
				{
					GameUtil.ObjectHide( "Question_UFO" );
					GameMap.Instance.AddScreenMessage( "inv_reset" );
					GameUtil.Exec( "KislorodPuzzle" );
				}
				else
				{
					GameUtil.Say( "error_ufo2" );
				}
			}
			else if( Owner.Status == 4 )
			{
				GameUtil.Say( "Suspicion", "tarelka3" );
				Owner.Status = 5;
				GameUtil.ObjectHide( "Question_UFO" );
				Owner.Enabled = false;
				GameMap.Instance.AddScreenMessage( "inv_reset" );
				GameUtil.AvatarHelp( "find_lamp" );
			}
			else if( Owner.Status == 5 )
			{
				if( GameMap.Instance.IsCursor( "lamp.png" ) )
				{
					GameUtil.ObjectHide( "Question_UFO" );
					GameMap.Instance.AddScreenMessage( "inv_reset" );
					GameUtil.Exec( "ElPuzzle MikroshemaPuzzle.gui" );
				}
				else
				{
					GameUtil.Say( "error_ufo3" );
				}
			}
			else if( Owner.Status == 6 )
			{
				GameUtil.Say( "Suspicion", "tarelka4" );
				Owner.Status = 7;
				GameUtil.ObjectHide( "Question_UFO" );
				Owner.Enabled = false;
				GameMap.Instance.AddScreenMessage( "inv_reset" );
				GameUtil.AvatarHelp( "find_provoda" );
			}
			else if( Owner.Status == 7 )
			{
				if( GameMap.Instance.IsCursor( "detali.png" ) )
				{
					GameUtil.ObjectHide( "Question_UFO" );
					GameMap.Instance.AddScreenMessage( "inv_reset" );
					GameUtil.Exec( "FreskaPuzzle ProvodaPuzzle.gui" );
				}
				else
				{
					GameUtil.Say( "error_ufo4" );
				}
			}
			else if( Owner.Status == 8 )
			{
				GameUtil.Say( "Suspicion", "tarelka5" );
				Owner.Status = 9;
				GameUtil.ObjectHide( "Question_UFO" );
				Owner.Enabled = false;
				GameMap.Instance.AddScreenMessage( "inv_reset" );
				GameUtil.AvatarHelp( "find_tools2" );
			}
			else if( Owner.Status == 9 )
			{
				if( GameMap.Instance.IsCursor( "tools2.png" ) )
				{
					GameUtil.ObjectHide( "Question_UFO" );
					GameMap.Instance.AddScreenMessage( "inv_reset" );
					GameUtil.Exec( "KosmonaftPuzzle" );
				}
				else
				{
					GameUtil.Say( "error_ufo5" );
				}
			}
			else if( Owner.Status == 10 )
			{
				// Status 10 has no announcement step and only checks for the flashlight cursor.
				if( GameMap.Instance.IsCursor( "fonarik.png" ) )
				{
					GameUtil.ObjectHide( "Question_UFO" );
					GameMap.Instance.AddScreenMessage( "inv_reset" );
					GameUtil.Exec( "NightPuzzle" );
				}
				else
				{
					GameUtil.Say( "error_ufo6" );
				}
			}
		}
	}
}
