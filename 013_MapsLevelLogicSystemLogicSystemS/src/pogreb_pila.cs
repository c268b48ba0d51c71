/*
 * When the enabled owner is clicked, the owner and l6d_Box10_0 both start moving along their
 * paths, and the owner is retired once its own track ends. Status 0 means the owner is still in
 * place. TrackFinished sets Status 1, disables the owner and removes its timer, which also blocks
 * further clicks.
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
	public class pogreb_pila : LogicEntityObject
{
	HOCollected __ownerEntity;
	
	public HOCollected Owner
	{
		get{ return __ownerEntity; }
	}

	public pogreb_pila( HOCollected ownerEntity ) : base( ownerEntity )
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
			Owner.AddTimer();
			Owner.MoveOnPath = MoveTypes.Relative;

			// A missing box still lets the owner move.
			HOCollected box = util.GetObject( "l6d_Box10_0" );
			if( box != null )
			{
				box.MoveOnPath = MoveTypes.Relative;
				box.AddTimer();
				// The box's HelpIndex follows the owner's, e.g. 8 gives 9.
				box.HelpIndex = Owner.HelpIndex + 1;
			}
		}

	}


		public void TrackFinished()
		{
			// The Status check makes this run once, even if the track finishes again.
			if( Owner.Enabled && Owner.Status == 0 )
			{
				Owner.Status = 1;
				Owner.Enabled = false;
				Owner.RemoveTimer();
			}
		}


		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex )
				util.GlobalHelpIndex = Owner.HelpIndex;
		}
}

}
