/*
 * Reacts only to the owner finishing its path track. It enables l6d_almaz06_0, puts that object
 * straight into Status 1 and numbers its hint one after the owner's. PostCreated keeps the global
 * help index at least as high as the owner's.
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
	public class pogreb_box10 : LogicEntityObject
{
	HOCollected __ownerEntity;
	
	public HOCollected Owner
	{
		get{ return __ownerEntity; }
	}

	public pogreb_box10( HOCollected ownerEntity ) : base( ownerEntity )
	{
		__ownerEntity = ownerEntity;
		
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
	

		public void TrackFinished()
		{
			// If the object is not found, the track end has no effect.
			HOCollected almaz06 = util.GetObject( "l6d_almaz06_0" );
			if( almaz06 != null )
			{
				almaz06.Enabled = true;
				almaz06.Status = 1;
				almaz06.HelpIndex = Owner.HelpIndex + 1;
			}
		}


		public void PostCreated( bool loaded )
		{
			// Runs only in World serialization mode, and it raises the global index but never
			// lowers it.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex )
				util.GlobalHelpIndex = Owner.HelpIndex;
		}
}

}
