/*
 * Collects ten book objects along two paths chosen by EasyMode. In easy mode every click collects
 * the owner, updates the easy-mode note and, once the easy-mode check passes, collects the
 * remaining books and adds the books item. Otherwise only an enabled owner is collected, and the
 * standard note and check are used.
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
	public class ufoBook : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public ufoBook( HOCollected ownerEntity )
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
			string[] ufoBooks = new string[10] { "l5Book-ufo-01_0", "l5Book-ufo-02_0", "l5Book-ufo-03_0", "l5Book-ufo-04_0", "l5Book-ufo-05_0", "l5Book-ufo-06_0", "l5Book-ufo-07_0", "l5Book-ufo-08_0", "l5Book-ufo-09_0", "l5Book-ufo-10_0" };

			string[] __peregorodki = new string[1] { "" };
			// The easy-mode path skips the Owner.Enabled check and returns early, so the standard
			// path below never runs in easy mode.
			if( GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected();
				LevelScriptHelpers.StepProgress();

				LevelScriptHelpers.AddSmallNoteEasyMode( "c5", "green_book", ufoBooks );
				if( LevelScriptHelpers.IsAllItemsCollectedEasyMode( ufoBooks, __peregorodki ) )
				{
					LevelScriptHelpers.CollectRestObjects( ufoBooks, true );
					GameMap.Instance.AddScreenMessage( "inv_add:books.png, 32, 633,read_books" );
					LevelScriptHelpers.AvatarHelp( "read_green_books" );
				}
				return;
			}


			if( Owner.Enabled )
			{
				Owner.ObjectCollected();
				LevelScriptHelpers.StepProgress();

				LevelScriptHelpers.AddSmallNote( "c5", "green_book", ufoBooks );
				// Unlike the easy path, this path never calls CollectRestObjects; the inventory
				// message waits for the standard check over all ten names.
				if( LevelScriptHelpers.IsAllItemsCollected( ufoBooks, __peregorodki ) )
				{
					GameMap.Instance.AddScreenMessage( "inv_add:books.png, 32, 633,read_books" );
					LevelScriptHelpers.AvatarHelp( "read_green_books" );
				}
			}
		}
		//AUTODOCEND
	}

}
