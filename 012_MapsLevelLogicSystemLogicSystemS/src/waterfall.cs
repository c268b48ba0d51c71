/*
 * Handles a click that needs kastrula1.png on the cursor. It swaps kastrula1.png for kastrula2.png
 * in the inventory, enables l5Robot_0 and hides its question marker. It then disables the owner
 * and updates the hint, notes and progress. With any other cursor it plays "place_kastrula".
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
	public class waterfall : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public waterfall( HOCollected ownerEntity )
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
			if( GameMap.Instance.IsCursor( "kastrula1.png" ) )
			{
				GameMap.Instance.AddScreenMessage( "inv_remove:kastrula1.png" );
				// kastrula2.png is the item the robot script's Status 3 branch checks on the
				// cursor, so this step must happen before that one can advance.
				GameMap.Instance.AddScreenMessage( "inv_add:kastrula2.png, 28, 652" );
				LevelScriptHelpers.ObjectEnable( "l5Robot_0" );
				LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );
				Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp( "use_water" );
				LevelScriptHelpers.StrikeoutNote( "d6" );
				LevelScriptHelpers.StepProgress();
			}
			else
			{
				LevelScriptHelpers.Say( "place_kastrula" );
			}
		}
		//AUTODOCEND

	}

}
