/*
 * Runs the starship in two stages. The first click, at Status 0, advances progress, says a line,
 * moves to Status 1 and disables the owner. It also enables l12_Stone2_0, gives the find_key hint,
 * strikes out d4 and adds note d5, which KeyItem later strikes out. At Status 1 only the key2.png
 * cursor opens the lock puzzle and resets the inventory cursor, and anything else says
 * error_zvezdolet.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class zvezdolet : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public zvezdolet( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += new HOCollected.ClickDelegate( delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			} );
		}

		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click(  )
		{
			if( Owner.Status == 0 )
			{
				// шаг игры
				util.StepProgress(  );
				// говорим реплику
				util.Say( "zvezdolet" );
				// Меняем статус на использовано
				Owner.Status = 1;
				Owner.Enabled = false;
				// Включаем пень
				util.ObjectEnable( @"l12_Stone2_0" );
				// Передаем подсказку
				util.AvatarHelp( "find_key" );
				// Зачеркивание заметок
				util.StrikeoutNote( @"d4" );
				// Секретная записка
				util.AddSmallBlackNote( "d5", @"key", 1 );
			}
			else if( Owner.Status == 1 )
			{
				// key2.png is the icon that KeyItem adds to the inventory once the key check
				// passes.
				if( GameEntities.GameMap.Instance.IsCursor( @"key2.png" ) )
				{
					util.Exec( @"ZamokPuzzle KeyKosmoletPuzzle.gui" );
					GameEntities.GameMap.Instance.AddScreenMessage( @"inv_reset" );
				}
				else
				{
					util.Say( "error_zvezdolet" );
				}
			}
		}
	}
}
