/*
 * Gives a scripted reply to clicks on an HOCollected object: while the owner is enabled and its
 * Status is anything but 2, a click plays the "kometa_me" line and sets avatar help. It never
 * changes Status itself. PostCreated only lifts the shared help index, and Tick is not subscribed.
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
	public class kometa : LogicEntityObject
	{
		public kometa( HOCollected ownerEntity )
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
				// Status 2 silences the object; that value has to come from outside this class.
				if( Owner.Status != 2 )
				{
					util.Say( "Suspicion", "kometa_me" );
					util.AvatarHelp( "kometa_vertolet" );
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			// Raises GlobalHelpIndex to this owner's HelpIndex when loading in World mode, never
			// lowering it.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
		}
	}
}
