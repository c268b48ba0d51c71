/*
 * Collects a tool object on click and ties it to a shared table of small note keys. If the owner
 * has an entry, that entry and its picture are removed. Removing the last entry adds the tool to
 * inventory and plays a help line. PostCreated only adjusts the global help index.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class tool : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public tool( HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate ( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Click();
			};

			ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance == null )
					return;

				PostCreated( loaded );
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click( )
		{
			if( Owner.Enabled )
			{
				Owner.ObjectCollected();
				util.StepProgress();
				string noteKey;
 
				// An owner with no entry in util.SmallNoteKeys is still collected and counted in
				// progress, but changes no notes.
				if( util.SmallNoteKeys.TryGetValue( Owner.Name, out noteKey ) == true )
				{
					GameMap.Instance.AddScreenMessage( string.Format( "pic_remove:{0}", noteKey ) );
					util.SmallNoteKeys.Remove( Owner.Name );
 
					if( util.SmallNoteKeys.Count == 0 )
					{
						GameMap.Instance.AddScreenMessage( "inv_add:Instrument.png, 26, 625" );
						util.AvatarHelp( "break_wood" );
					}
					
				}
				
			}
			
		}

		public void PostCreated( bool loaded )
		{
			// Only loading a saved game raises the global help index, keeping the highest HelpIndex
			// seen among objects.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
				{
					util.GlobalHelpIndex = Owner.HelpIndex;
				}
			}
		}
	}
}
