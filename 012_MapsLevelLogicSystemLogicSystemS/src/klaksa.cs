/*
 * Handles a click that needs an item in hand. When the cursor is metla1.png, it swaps metla1.png
 * for metla2.png in the inventory, enables l5Robot_0, updates notes and progress, and disables the
 * owner. With any other cursor it only plays "need_metla".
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
	public class klaksa : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public klaksa( HOCollected ownerEntity )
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
			// No Enabled check guards this method, so the cursor image alone decides the branch.
			if( GameMap.Instance.IsCursor( "metla1.png" ) )
			{
				GameMap.Instance.AddScreenMessage( "inv_remove:metla1.png" );
				// metla2.png is what the robot script checks on the cursor in its Status 5 branch.
				GameMap.Instance.AddScreenMessage( "inv_add:metla2.png, 23, 618" );
				LevelScriptHelpers.ObjectEnable( "l5Robot_0" );
				LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );
				LevelScriptHelpers.AvatarHelp( "use_metla" );
				LevelScriptHelpers.StrikeoutNote( "e5" );
				LevelScriptHelpers.StepProgress();
				Owner.Enabled = false;
			}
			else
			{
				LevelScriptHelpers.Say( "need_metla" );
			}
		}
		//AUTODOCEND

	}

}
