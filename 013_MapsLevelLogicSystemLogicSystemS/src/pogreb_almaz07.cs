/*
 * Drives one collectible through the owner's Status: 0 before its path move, 1 after its track
 * finishes, 2 once collected. A first click enables l6d_Raketa_0 and puts that object's hint after
 * the owner's. TrackFinished then sets Status 1 and moves the owner's hint after that object's. A
 * click in Status 1 collects the owner, and when the whole util.pogrebAlmazNames set is collected
 * it opens the next stage.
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
	public class pogreb_almaz07 : LogicEntityObject
{
	HOCollected __ownerEntity;
	
	public HOCollected Owner
	{
		get{ return __ownerEntity; }
	}

	public pogreb_almaz07( HOCollected ownerEntity ) : base( ownerEntity )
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
			// Status stays 0 here, so repeated clicks repeat the line and re-enable the object.
			if( Owner.Status == 0 )
			{
				util.Say("pogreb_7");
				HOCollected raketa = util.GetObject( "l6d_Raketa_0" );
				if( raketa != null )
				{
					raketa.Enabled = true;
					raketa.HelpIndex = Owner.HelpIndex + 1;
				}
			}
			else if( Owner.Status == 1 )
			{
				Owner.ObjectCollected();
				util.ObjectEnable( "l6d_almaz06_0" );

				util.StepProgress(); 
				util.AddSmallNote( "a11", "sapfir", util.pogrebAlmazNames );

				util.StepProgress(); 
				util.AvatarHelp( "sapfir_pogreb" );

				// The same block appears in pogreb_almaz08, so whichever item completes the set
				// runs it.
				if( util.CollectedItemsCount( util.pogrebAlmazNames ) == util.pogrebAlmazNames.Length )
				{
					util.RemoveNotes("a1");
					GameMap.Instance.AddScreenMessage("inv_add:Sapfir.png, 29, 642");
					util.Toggle( "TogglePogreb", false );
					util.ObjectEnable( "l6_Sunduk-verh_0" );
					// The assignment bumps the global index before passing it, e.g. 5 becomes 6
					// and l6_Sunduk-verh_0 gets 6.
					util.SetHelpIndex( "l6_Sunduk-verh_0", util.GlobalHelpIndex = util.GlobalHelpIndex + 1 );
					util.ObjectDisable( "l6_Dragon02" );
					util.AvatarHelp( "sapfir_sunduk" );
				}
				// Status 2 matches neither branch, so later clicks do nothing.
				Owner.Status = 2;
			}
		}

	}


		public void TrackFinished()
		{
			Owner.Status = 1;
			HOCollected raketa = util.GetObject( "l6d_Raketa_0" );
				// Example: l6d_Raketa_0 with HelpIndex 6 gives the owner 7.
				if( raketa != null )
					Owner.HelpIndex = raketa.HelpIndex + 1;
		}


		/// <summary>
		/// On a saved game's load, raises GlobalHelpIndex to at least this object's HelpIndex so
		/// loaded saves continue the hint order.
		/// </summary>
		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex )
				util.GlobalHelpIndex = Owner.HelpIndex;
		}
}

}
