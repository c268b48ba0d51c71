/*
 * Turns a click on an enabled collectable into an inventory pickup. The owner flies to the
 * inventory, progress advances and l5Fontan_0 is enabled. An inventory-add message is then sent,
 * and the note list strikes "d5" and adds "d6".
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
	public class kastrula : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public kastrula( HOCollected ownerEntity )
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
			// Only an enabled owner responds, and this method never disables it itself.
			if( Owner.Enabled )
			{
				Owner.FlyToInvertory();
				LevelScriptHelpers.StepProgress();
				LevelScriptHelpers.ObjectEnable( "l5Fontan_0" );
				// kastrula1.png added here is the item the waterfall script requires on the cursor
				// before it hands out kastrula2.png.
				GameMap.Instance.AddScreenMessage( "inv_add:kastrula1.png, 28, 652" );
				LevelScriptHelpers.AvatarHelp( "find_water" );
				LevelScriptHelpers.StrikeoutNote( "d5" ); 
				LevelScriptHelpers.AddSmallBlackNote( "d6", "water", 1 );
			}
		}
		//AUTODOCEND

	}

}
