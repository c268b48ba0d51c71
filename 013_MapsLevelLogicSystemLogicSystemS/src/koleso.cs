/*
 * Treats four koleso objects as a collection set. Each enabled click collects the owner, steps
 * progress and lowers the shared util.ObjectsToCollect, then compares the number counted as
 * collected with the number required. When the set is met, its counter and picture messages are
 * removed and the remaining parts are collected. If the shared count has also reached zero, note
 * a11 is removed and an inventory item and help line are added.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class koleso : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public koleso( HOCollected ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance == null )
					return;

				PostCreated( loaded );
			};

			ownerEntity.Click += delegate ( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;

				Click();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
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

		public void Click( )
		{
			if( Owner.Enabled )
			{
				string[] wheelParts = new[] { "l6_koleso02_0", "l6_koleso03_0", "l6_koleso04_0", "l6_koleso05_0" };

				Owner.ObjectCollected();
				util.StepProgress();
				util.ObjectsToCollect--;
				int restObjectsCount = 0;

				if( GameMap.Instance.EasyMode )
				{
					// With integer division, four parts in easy mode need (4 + 1) / 2 = 2. Normal
					// mode needs all 4, so two counted leave 2.
					restObjectsCount = ( wheelParts.Length + 1 ) / 2 - util.CollectedItemsCount( wheelParts );
				}
				else
				{
					restObjectsCount = wheelParts.Length - util.CollectedItemsCount( wheelParts );
				}

				if ( restObjectsCount <= 0 )
				{
					GameMap.Instance.AddScreenMessage( "pic_remove:l6_koleso.png" );
					GameMap.Instance.AddScreenMessage( "counter_remove:l6_koleso" );
					if( util.ObjectsToCollect <= 0 )
					{
						util.RemoveNotes("a11");
						GameMap.Instance.AddScreenMessage( "inv_add:Gaika-2.png, 34, 645" );
						util.AvatarHelp("fix_vagonetka_completed");
					}
					util.CollectRestObjects( wheelParts, true );
				}
				else
				{
					GameMap.Instance.AddScreenMessage( string.Format( "counter_update:l6_koleso, {0}", restObjectsCount ) );
				}
				
			}
			
		}
	}
}
