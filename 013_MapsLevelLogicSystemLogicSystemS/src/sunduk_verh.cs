/*
 * Runs a chest through the owner's Status. In Status 0 a click enables l6_Straus_0 and disables
 * the owner. In Status 1 a click waits for the Sapfir.png cursor item, removes it and shows the
 * SapfirSunduk window. In Status 3 a click starts the opening path with a sound, and in Status 4
 * clicks are ignored. When the opening track ends, the owner is disabled and l6_Kompas_0 is
 * enabled with HelpIndex 100.
 */
using Engine;
using Engine.Serialization;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem.TreeSimple;
using Engine.Utils;
using GameEntities;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem.LogicSystem.GraphicEditor;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class sunduk_verh : LogicEntityObject
{
	HOCollected __ownerEntity;
	
	public HOCollected Owner
	{
		get{ return __ownerEntity; }
	}

	public sunduk_verh( HOCollected ownerEntity ) : base( ownerEntity )
	{
		__ownerEntity = ownerEntity;
		
		ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
{

			if( LogicSystemManager.Instance != null )
				Click();
		};

		ownerEntity.TrackFinished += delegate( GameEntities.Dynamic __entity )
{

			if( LogicSystemManager.Instance != null )
				TrackFinished();
		};

		ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
{

			if( LogicSystemManager.Instance != null )
				PostCreated( loaded );
			} ;
		
	}
	

	public void Click()
	{
		if( Owner.Enabled )
		{
			if( Owner.Status == 0 )
			{
				util.ObjectEnable( "l6_Straus_0" );
				util.Say( "straus4_me" );

				// While disabled, the owner ignores clicks until something enables it again, by
				// then already in Status 1.
				Owner.Enabled = false;
				util.VisibleQuestionMark( Owner.Name, false );

				Owner.Status = 1;
				util.AvatarHelp( "sapfir_pogreb" );
			}
			else if( Owner.Status == 1 )
			{
				if( GameMap.Instance.IsCursor("Sapfir.png") )
				{
					util.AvatarHelp( "" );
					GameMap.Instance.AddScreenMessage("inv_remove:Sapfir.png");

					// Status jumps from 1 to 3; this class never uses the value 2.
					Owner.Status = 3;
					GameMap.Instance.ShowWindow("SapfirSunduk");
					util.StepProgress(); 
					util.ObjectDisable( "l6_Dragon02" );
				}
				else
					util.Say( "dragon7" );
			}
			else if( Owner.Status == 3 )
			{
				Owner.Status = 4;
				// Status 4 is set first, so clicks during or after the opening match no branch.
				Owner.AddTimer();
				Owner.MoveOnPath = MoveTypes.Relative;
				Owner.PlaySound( "HO/Sounds/main_chest_open.ogg" );
			}
		}

	}


		public void TrackFinished()
		{
			Owner.Enabled = false;
			util.ObjectEnable( "l6_Kompas_0" );
			// Uses a fixed value rather than one taken from GlobalHelpIndex.
			util.SetHelpIndex( "l6_Kompas_0", 100 );

			util.ObjectHideParticles( "l6_Sunduk-niz_0", "Appear" );
			util.AvatarHelp( "sunduk_kompas" );

			util.Say( "sunduk_kompas_me" );
		}


		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex )
				util.GlobalHelpIndex = Owner.HelpIndex;
		}
}

}
