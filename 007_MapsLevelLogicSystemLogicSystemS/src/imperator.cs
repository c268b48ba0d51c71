/*
 * Runs the clicks and hits on one level character as a state machine keyed on the owner's Status.
 * The owner's Click and DoHit events reach these methods only while LogicSystemManager.Instance
 * exists. Each successful Click branch raises Status by exactly one, hides Question_Imperator and
 * disables the owner. The map script later calls ObjectEnable on "Imperator" after the matching
 * dialogs or puzzle. Several lines spoken here start dialog chains that the map script's
 * DialogClosed continues.
 */
using Engine;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.PhysicsSystem;
using Engine.MathEx;
using Engine.Networking;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class imperator : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public imperator( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
			ownerEntity.DoHit += delegate( GameEntities.Dynamic __entity, Engine.PhysicsSystem.Shape a_shape )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					DoHit( a_shape );
				}
			};
		}

		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click()
		{
			// Statuses 0 and 1 always advance. Statuses 2, 3 and 4 need a specific cursor item; on
			// a mismatch they only play a complaint line and leave Status and Enabled unchanged.
			// Status 5 or higher matches no branch, so clicks then do nothing.
			if( Owner.Status == 0 )
			{
				util.Say( "Fury", "imperator1a_me" );
				Owner.Status = 1;
				util.ObjectHide( "Question_Imperator" );
				Owner.Enabled = false;
			}
			else if( Owner.Status == 1 )
			{
				util.Say( "imperator2a_me" );
				Owner.Status = 2;
				util.ObjectHide( "Question_Imperator" );
				Owner.Enabled = false;
			}
			else if( Owner.Status == 2 )
			{
				if( GameEntities.GameMap.Instance.IsCursor( "klaksa.png" ) )
				{
					// The inventory item is removed in the same step that moves Status to 3, so
					// the item is spent only when the step succeeds.
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:klaksa.png" );
					util.ObjectHide( "Question_Imperator" );
					Owner.Status = 3;
					Owner.Enabled = false;
					util.SayNPC( "imperator", "imperator3a" );
				}
				else
				{
					util.SayNPC( "imperator", "error_imperator" );
				}
			}
			else if( Owner.Status == 3 )
			{
				if( GameEntities.GameMap.Instance.IsCursor( "head.png" ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:head.png" );
					util.ObjectHide( "Question_Imperator" );
					Owner.Status = 4;
					Owner.Enabled = false;
					util.Say( "Smile", "imperator5a_me" );
					util.ObjectShowMesh( "Imperator", "HeadArbuz" );
				}
				else
				{
					util.SayNPC( "imperator", "error_imperator2" );
				}
			}
			else if( Owner.Status == 4 )
			{
				if( GameEntities.GameMap.Instance.IsCursor( "korona.png" ) )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:korona.png" );
					util.ObjectHide( "Question_Imperator" );
					Owner.Status = 5;
					Owner.Enabled = false;
					util.SayNPC( "arbuz", "imperator6a" );
					util.ObjectShowMesh( "Imperator", "Korona" );
					util.StrikeoutNote( "c1" );
					util.RemoveNote( "c3" );
					util.RemoveNote( "c4" );
				}
				else
				{
					util.SayNPC( "arbuz", "error_imperator3" );
				}
			}
		}

		/// <summary>
		/// Only a hit on the shape named Head counts. The steps match map.Skip for "small_cannon",
		/// apart from closing the cannon window, so hitting or skipping leaves the same state and
		/// both lead into the imperator4a_me dialog chain.
		/// </summary>
		public void DoHit( Engine.PhysicsSystem.Shape a_shape )
		{
			if( a_shape.Name == "Head" )
			{
				util.StepProgress();

				util.ObjectDisable( "l13smallCannon" );
				util.ObjectHide( "l13smallCannon" );

				util.ObjectShow( "l13_Pushka01_0" );
				util.ObjectDisable( "l13_Pushka01_0" );

				util.ObjectHideMesh( "Imperator", "ImperatorHead" );

				util.Exec( "Skip hide" );
				util.Say( "Scare", "imperator4a_me" );

				util.StrikeoutNotes( "b1" );
				util.StrikeoutNotes( "b4" );

				util.RemoveNotes( "a" );
				util.RemoveNotes( "b" );
			}
		}
	}
}
