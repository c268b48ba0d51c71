/*
 * Collects an enabled owner on click and adds its item to the inventory. It then enables the
 * twelve page objects, so they are enabled only from this point on. Finally it adds a note for
 * those pages in easy-mode or standard form, plays a hint and strikes note "c95".
 */
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.UISystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class yellow : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public yellow( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			//subscribe on HOCollected events

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};

		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}


		//AUTODOCSTART
		public void Click()
		{
			if( Owner.Enabled )
			{
				Owner.ObjectCollected();
				LevelScriptHelpers.StepProgress();

				GameMap.Instance.AddScreenMessage( "inv_add:yellow-book.png, 23, 617,pirates" );
				string[] pages = new string[12] { "l5Stranica-01_0", "l5Stranica-02_0", "l5Stranica-03_0", "l5Stranica-04_0", "l5Stranica-05_0", "l5Stranica-06_0", "l5Stranica-07_0", "l5Stranica-08_0", "l5Stranica-09_0", "l5Stranica-10_0", "l5Stranica-11_0", "l5Stranica-12_0" };
				// The same array goes to the note call below, so the note and the enabled objects
				// cover the same twelve names.
				LevelScriptHelpers.ObjectsEnable( pages );
				// Only the note call differs by mode; the pages are enabled either way.
				if( GameMap.Instance.EasyMode )
				{
					LevelScriptHelpers.AddSmallNoteEasyMode( "c96", "stranica", pages );
				}
				else
				{
					LevelScriptHelpers.AddSmallNote( "c96", "stranica", pages );
				}
				LevelScriptHelpers.AvatarHelp( "find_papers" );
				LevelScriptHelpers.StrikeoutNote( "c95" );
			}
		}
		//AUTODOCEND

	}

}
