/*
 * Makes the owner HOKranVertolet a clickable entry to the "KranVertolet" window. Each click while
 * enabled opens the window and runs a "Skip vertolet" command suffixed by the current Status.
 * Non-World creation sets Status to 1; Tick is subscribed but empty.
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
	// Scripted model of HOKranVertolet
	public class vertolet01 : LogicEntityObject
	{
		public vertolet01( HOKranVertolet ownerEntity )
			: base( ownerEntity )
		{
			this.__ownerEntity = ownerEntity;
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
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					this.Click();
			};
		}

		//general properties
		HOKranVertolet __ownerEntity;
		public HOKranVertolet Owner
		{
			get { return __ownerEntity; }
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
				// Starting at 1 means a fresh map's first click runs "Skip vertolet1".
				Owner.Status = 1;
			}
		}

		public void Tick()
		{
		}

		public void Click()
		{
			if( Owner.Enabled )
			{
				GameMap.Instance.ShowWindow( "KranVertolet" );
				// The status number is appended to the command, so Status 1 gives "Skip vertolet1"
				// and Status 3 gives "Skip vertolet3".
				util.Exec( string.Format( "Skip vertolet{0}", Owner.Status ) );
			}
		}
	}
}
