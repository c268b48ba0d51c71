/*
 * Drives a clickable HOSawGear through a Status state machine. At Status 0 a click opens the gear
 * task and enables the eight gear objects. At Status 1, clicking while holding the
 * "Shesterenki.png" cursor item uses that item up and opens the "SawGears" window; at Status 2 a
 * click reopens the window, and at Status 3 it gives a closing line. Click, PostCreated and Tick
 * events from the owner reach this class only while a LogicSystemManager instance exists.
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
	//Scripted model of HOSawGear
	public class Pila2 : LogicEntityObject
	{
		public Pila2( HOSawGear ownerEntity )
			: base( ownerEntity )
		{
			this.__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					this.Click();
			};
			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					this.PostCreated( loaded );
			};
			ownerEntity.Tick += delegate( Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					this.Tick();
			};
		}

		//general properties
		HOSawGear __ownerEntity;
		public HOSawGear Owner
		{
			get { return __ownerEntity; }
		}


		public void Click()
		{
			if( Owner.Enabled )
			{
				if( Owner.Status == 0 )
				{
					// The same eight names are listed in shesterenka, whose collected count
					// decides when the gear item is granted, so the two lists have to match.
					string[] GearObjects = new string[]{ "l6_Shesterenka-01_0", 
						"l6_Shesterenka-02_0", 
						"l6_Shesterenka-03_0", 
						"l6_Shesterenka-04_0",
						"l6_Shesterenka-05_0",
						"l6_Shesterenka-06_0",
						"l6_Shesterenka-07_0",
						"l6_Shesterenka-08_0" };

					util.AddSmallNote( "a10", "assemble_saw" );
					util.AddSmallNote( "a10z", "\n" );

					if( GameMap.Instance.EasyMode )
						util.AddSmallNoteEasyMode( "a11", "saw_gear", GearObjects );
					else
						util.AddSmallNote( "a11", "saw_gear", GearObjects );
					util.Say( "pila02a" );

					util.AvatarHelp( "pila_shesterenki" );

					Owner.Status = 1;

					util.ObjectsEnable( GearObjects );

					// GlobalHelpIndex is incremented first and the new value is tagged onto all
					// gears, so they rank above every help index handed out before.
					util.SetHelpIndex( GearObjects, util.GlobalHelpIndex = util.GlobalHelpIndex + 1 );

					util.ObjectDisable( "l6_Sphere02_0" );
				}
				else if( Owner.Status == 1 )
				{
					// Without the cursor item the status stays 1 and the hint line repeats.
					if( GameMap.Instance.IsCursor( "Shesterenki.png" ) )
					{
						GameMap.Instance.AddScreenMessage( "inv_remove:Shesterenki.png" );
						Owner.Status = 2;

						GameMap.Instance.ShowWindow( "SawGears" );
						util.AvatarHelp( "" );
						util.StepProgress();
					}
					else
						util.Say( "pila02a" );
				}
				else if( Owner.Status == 2 )
				{
					GameMap.Instance.ShowWindow( "SawGears" );
				}
				else if(Owner.Status == 3)
				{
					util.Say( "pila02b_me" );
					util.StepProgress();
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			// In World serialization mode the shared GlobalHelpIndex is only raised to this
			// owner's HelpIndex and never lowered; any other mode restarts at Status 0.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
			else
			{
				Owner.Status = 0;
			}
		}

		public void Tick()
		{
		}
	}
}
