/*
 * Scripts the "l6_Straus_0" object as a numbered Status sequence. After creation, appear particles
 * play for 4 tick units before Tick moves it to Status 1. A click then plays a line and moves it
 * to Status 2. At Status 4 a click opens a flower-and-egg collection with on-screen counters, and
 * at Status 5 handing over the "flower-1.png" cursor item finishes at Status 6. Statuses 2 to 4
 * are advanced outside this class.
 */
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;
using Engine.Renderer;
using Engine.MapSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	//Scripted model of HOCollected
	public class straus : LogicEntityObject
	{
		public straus( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			this.__ownerEntity = ownerEntity;
			ownerEntity.Click +=delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					this.Click();
			};
			ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
			{
				if (LogicSystemManager.Instance != null)
					this.PostCreated(loaded);
			};
			ownerEntity.Tick += delegate(Entity __entity)
			{
				if (LogicSystemManager.Instance != null)
					this.Tick();
			};
		}

		//general properties
		HOCollected __ownerEntity;
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if( Owner.Enabled )
			{
				if( Owner.Status == 1 )
				{
					// Moves to 2 on the first click; this class gives no reply at Status 2 or 3.
					util.Say( "Crazy", "straus1_me" );

					Owner.Status = 2;
				}
				else if( Owner.Status == 4 )
				{
					string[] FlowerObjects = new string[]{ 
						"l6_flower01_0",
						"l6_flower02_0",
						"l6_flower03_0" 
					};
					string[] EggObjects = new string[]{ 
						"l6_egg01_0",
						"l6_egg02_0",
						"l6_egg03_0",	
						"l6_egg04_0",
						"l6_egg05_0" 
					};

					// Easy mode rounds each half up: (3 + 1) / 2 = 2 flowers plus (5 + 1) / 2 = 3
					// eggs sets 5 objects to collect, against 3 + 5 = 8 otherwise.
					if( GameMap.Instance.EasyMode )
						util.ObjectsToCollect = ( FlowerObjects.Length + 1 ) / 2
										  + ( EggObjects.Length + 1 ) / 2;
					else
						util.ObjectsToCollect = FlowerObjects.Length + EggObjects.Length;

					util.ObjectsEnable( FlowerObjects );
					util.ObjectsEnable( EggObjects );

					// Flowers get a freshly incremented GlobalHelpIndex, and eggs reuse that same
					// value because the index is read back without incrementing.
					util.SetHelpIndex( FlowerObjects, util.GlobalHelpIndex = util.GlobalHelpIndex + 1 );
					util.SetHelpIndex( EggObjects, util.GlobalHelpIndex );

					util.VisibleQuestionMark( "l6_Straus_0", false );
					// Moving to 5 right after setup makes the enable and counter steps run only
					// once.
					Owner.Status = 5;

					util.AvatarHelp( "straus_items" );

					util.AddSmallNote( "a11", "straus_items" );
					util.AddSmallNote( "a11z", "\n" );

					GameMap.Instance.AddScreenMessage( "pic_add:l6_flower.png, 65, 225" );
					// Each counter shows the same per-type target used in ObjectsToCollect, so in
					// easy mode the screen reads 2 flowers and 3 eggs.
					if( GameMap.Instance.EasyMode )
						GameMap.Instance.AddScreenMessage( string.Format( "counter_add:l6_flower, 33, 235, {0}", ( FlowerObjects.Length + 1 ) / 2 ) );
					else
						GameMap.Instance.AddScreenMessage( string.Format( "counter_add:l6_flower, 33, 235, {0}", FlowerObjects.Length ) );


					GameMap.Instance.AddScreenMessage( "pic_add:l6_egg.png, 65, 295" );
					if( GameMap.Instance.EasyMode )
						GameMap.Instance.AddScreenMessage( string.Format( "counter_add:l6_egg, 33, 305, {0}", ( EggObjects.Length + 1 ) / 2 ) );
					else
						GameMap.Instance.AddScreenMessage( string.Format( "counter_add:l6_egg, 33, 305, {0}", EggObjects.Length ) );
				}
				else if( Owner.Status == 5 )
				{
					// Without the flower cursor item the status stays 5 and the NPC hint plays
					// instead.
					if( GameMap.Instance.IsCursor( "flower-1.png" ) )
					{
						GameMap.Instance.AddScreenMessage( "inv_remove:flower-1.png" );

						Owner.Status = 6;

						util.Say( "straus5_me" );
						util.StepProgress();

						util.AvatarHelp( "" );
					}
					else
						util.SayNPC( "straus", "straus4" );
				}
				else if( Owner.Status == 6 )
				{
					util.Say( "straus5_me" );
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
			else
			{
				Owner.Status = 0;
				// Non-World creation resets to Status 0 and starts the particles that Tick later
				// hides.
				util.ObjectShowParticles( Owner.Name, "Appear" );
			}
		}

		/// <summary>
		/// Countdown for the appear particles, starting at 4 and reduced by each TickDelta; it is
		/// not serialized.
		/// </summary>
		float particleTime = 4;
		public void Tick()
		{
			if( Owner.Enabled )
			{
				if( Owner.Status == 0 )
				{
					// Ticks count down only while at Status 0 and enabled; once the value is at or
					// below zero the particles stop and Status becomes 1, so this runs once.
					particleTime -= Entity.TickDelta;
					if( particleTime <= 0 )
					{
						util.ObjectHideParticles( Owner.Name, "Appear" );

						Owner.Status = 1;
					}
				}
			}
		}
	}
}
