/*
 * Disables the owner when its path track finishes. PostCreated is subscribed but has an empty
 * body, so it never touches util.GlobalHelpIndex.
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
	public class vagonetka011 : LogicEntityObject
{
	HOCollected __ownerEntity;
	
	public HOCollected Owner
	{
		get{ return __ownerEntity; }
	}

	public vagonetka011( HOCollected ownerEntity ) : base( ownerEntity )
	{
		__ownerEntity = ownerEntity;
		
		// Forwarded only while LogicSystemManager.Instance is non-null.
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
			Owner.Enabled = false;
		}


		public void PostCreated( bool loaded )
		{
		}
}

}
