/*
 * Tracks three gaika objects as one collection set. A click on an enabled owner collects it, steps
 * progress, lowers util.ObjectsToCollect and works out how many of the set remain. It then either
 * updates the counter message or removes it and collects the rest of the set. PostCreated
 * registers a timer and, on a World load, lifts the global help index.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class gaika : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public gaika( HOCollected ownerEntity ) : base( ownerEntity )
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
				string[] items = new[] { "l6_Gaika01_0", "l6_Gaika02_0", "l6_Gaika03_0" };

				Owner.ObjectCollected();
				util.StepProgress();
				util.ObjectsToCollect--;

				int restObjectsCount = 0;
				if( GameMap.Instance.EasyMode )
				{
					// Easy mode needs (3 + 1) / 2 = 2 items; normal mode needs all 3. A result of
					// 0 or below ends the set.
					restObjectsCount = ( items.Length + 1 ) / 2 - util.CollectedItemsCount( items );
				}
				else
				{
					restObjectsCount = items.Length - util.CollectedItemsCount( items );
				}

				if( restObjectsCount <= 0 )
				{
					GameMap.Instance.AddScreenMessage( "pic_remove:l6_gaika.png" );
					GameMap.Instance.AddScreenMessage( "counter_remove:l6_gaika" );
					if( util.ObjectsToCollect <= 0 )
					{
						util.RemoveNotes("a11");
						GameMap.Instance.AddScreenMessage( "inv_add:Gaika-2.png, 34, 645" );
						util.AvatarHelp("fix_vagonetka_completed");
					}
					util.CollectRestObjects( items, true );
				}
				else
				{
					// The message carries the remaining count, for example
					// counter_update:l6_gaika, 1.
					GameMap.Instance.AddScreenMessage( string.Format( "counter_update:l6_gaika, {0}", restObjectsCount ) );
				}

			}
			
		}
	}
}
