/*
 * Counts a set of five shyryp objects the same way as the other collection sets. An enabled click
 * collects the owner, steps progress and decrements util.ObjectsToCollect. The remaining count for
 * this set then decides between updating the counter and finishing. Finishing removes the counter
 * and picture and collects the items still left. If ObjectsToCollect has reached zero, it also
 * removes note a11 and adds an inventory message and help line.
 */
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class shyryp : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public shyryp( HOCollected ownerEntity ) : base( ownerEntity )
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
				string[] items = new[] { "l6_Shyryp01_0", "l6_Shyryp02_0", "l6_Shyryp03_0", "l6_Shyryp04_0", "l6_Shyryp05_0" };

				Owner.ObjectCollected();
				util.StepProgress();
				util.ObjectsToCollect--;

				int restObjectsCount = 0;
				if( GameMap.Instance.EasyMode )
				{
					// With five items, easy mode needs (5 + 1) / 2 = 3. After 3 are counted the
					// result is 0, while normal mode would still report 2.
					restObjectsCount = ( items.Length + 1 ) / 2 - util.CollectedItemsCount( items );
				}
				else
				{
					restObjectsCount = items.Length - util.CollectedItemsCount( items );
				}

				if( restObjectsCount <= 0 )
				{
					GameMap.Instance.AddScreenMessage( "pic_remove:l6_shyryp.png" );
					GameMap.Instance.AddScreenMessage( "counter_remove:l6_shyryp" );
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
					GameMap.Instance.AddScreenMessage( string.Format( "counter_update:l6_shyryp, {0}", restObjectsCount ) );
				}

			}
		}
	}
}
