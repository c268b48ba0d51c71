/*
 * Handles clicks on a collectable entity. The handler subscribed in the constructor forwards Click
 * only while a logic system manager exists. An enabled owner then swaps two meshes on l5Drova_0,
 * flies to the inventory, advances progress, enables l5Robot_0 and updates the hint and notes.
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
	public class drova : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public drova( HOCollected ownerEntity )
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
			// The whole sequence, StepProgress included, runs only while Owner.Enabled is true,
			// and nothing in this method clears it.
			if( Owner.Enabled )
			{
				LevelScriptHelpers.ObjectHideMesh( "l5Drova_0", "Drova" );
				LevelScriptHelpers.ObjectShowMesh( "l5Drova_0", "Poleno" );
				Owner.FlyToInvertory();
				LevelScriptHelpers.StepProgress();
				LevelScriptHelpers.ObjectEnable( "l5Robot_0" );
				LevelScriptHelpers.ObjectHide( "Question_l5Robot_0" );
				// brevno1.png added here is the item the robot script checks on the cursor in its
				// Status 4 and Status 6 branches.
				GameMap.Instance.AddScreenMessage( "inv_add:brevno1.png, 8, 597" );
				LevelScriptHelpers.AvatarHelp( "try_to_fire" );
				LevelScriptHelpers.StrikeoutNote( "e3" );
			}
		}
		//AUTODOCEND

	}
}
