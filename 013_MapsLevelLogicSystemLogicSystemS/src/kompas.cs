/*
 * Handles one collectible HOCollected entity: a click on the enabled owner marks it collected,
 * advances progress and plays a line. After creation in World serialization mode, the shared help
 * index is raised to the owner's HelpIndex.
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
	public class kompas : LogicEntityObject
{
	HOCollected __ownerEntity;
	
	public HOCollected Owner
	{
		get{ return __ownerEntity; }
	}

	public kompas( HOCollected ownerEntity ) : base( ownerEntity )
	{
		__ownerEntity = ownerEntity;
		
		// Events are forwarded only while a LogicSystemManager instance exists; otherwise they are
		// dropped.
		ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
{

			if( LogicSystemManager.Instance != null )
				Click();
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
			Owner.ObjectCollected();

			util.StepProgress(); 
			util.Say( "kompas_me" );
		}
	}


		public void PostCreated( bool loaded )
		{
			// Keeps util.GlobalHelpIndex at the largest HelpIndex seen, e.g. global 3 with owner 5
			// gives 5, while global 7 stays 7.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex )
				util.GlobalHelpIndex = Owner.HelpIndex;
		}
}

}
