/*
 * Counts a set of three flower objects. Each enabled click marks the owner collected, advances
 * progress and decrements the shared util.ObjectsToCollect, then updates or removes the on-screen
 * counter. Once the set is done it collects the remaining items. When no objects are left overall,
 * it also removes note a11, adds an inventory picture and plays a help line.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class flower : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public flower( HOCollected ownerEntity ) : base( ownerEntity )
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
				string[] items = new[] { "l6_flower01_0", "l6_flower02_0", "l6_flower03_0" };

				Owner.ObjectCollected();
				util.StepProgress();
				util.ObjectsToCollect--;

				int restObjectsCount = 0;
				// Easy mode needs only half the set, rounded up: (3 + 1) / 2 = 2. With two of
				// three counted, the result is 0 and the set completes.
				if( GameMap.Instance.EasyMode )
				{
					restObjectsCount = ( items.Length + 1 ) / 2 - util.CollectedItemsCount( items );
				}
				else
				{
					restObjectsCount = items.Length - util.CollectedItemsCount( items );
				}

				if( restObjectsCount <= 0 )
				{
					GameMap.Instance.AddScreenMessage( "pic_remove:l6_flower.png" );
					GameMap.Instance.AddScreenMessage( "counter_remove:l6_flower" );
					// ObjectsToCollect is shared across collection sets, so this is the overall
					// check; restObjectsCount covers only this set.
					if( util.ObjectsToCollect <= 0 )
					{
						util.RemoveNotes("a11");
						GameMap.Instance.AddScreenMessage( "inv_add:flower-1.png, 32, 640" );
						util.AvatarHelp("straus_items_completed");
					}
					util.CollectRestObjects( items, true );
				}
				else
				{
					GameMap.Instance.AddScreenMessage( string.Format( "counter_update:l6_flower, {0}", restObjectsCount ) );
				}

			}
			
		}

		public void PostCreated( bool loaded )
		{
			Owner.AddTimer();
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
