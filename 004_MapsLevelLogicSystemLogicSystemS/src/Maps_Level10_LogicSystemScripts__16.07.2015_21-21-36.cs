/*
 * Routes clicks on the owner by its Status and the item on the cursor. At Status 0 the balista.png
 * item starts the BalistaPuzzle. At Status 1 the l10spear.png item is used up to reveal and load
 * Katapulta_0. Any other item makes util.Say report an error.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	//LogicClassDescription for class 'fake_katapulta'
	public class fake_katapulta : LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public fake_katapulta( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}
		
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		
		public void Click()
		{
			// The two Status checks are independent, but this method never changes Status, so at
			// most one runs; other values do nothing.
			if (Owner.Status == 0)
			{
				if (GameEntities.GameMap.Instance.IsCursor("balista.png"))
				{
					util.Exec("BalistaPuzzle");
					GameEntities.GameMap.Instance.AddScreenMessage("inv_reset");
				}
				else
				{
					util.Say("ballista_error");
				}
			}
			if (Owner.Status == 1)
			{
				if (GameEntities.GameMap.Instance.IsCursor("l10spear.png"))
				{
					GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:l10spear.png");
					GameEntities.GameMap.Instance.AddScreenMessage("setCamera:katapultaCamera");
					GameEntities.GameMap.Instance.ShowWindow("Katapulta");

					GameEntities.HOKatapulta katapulta = (GameEntities.HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
					Owner.Visible = false;
					// Relies on Katapulta_0 carrying the katapulta logic class, whose
					// attachToKatapulta loads a projectile only when its Status is 0.
					if (katapulta != null)
					{
						katapulta.Visible = true;
						katapulta.Enabled = true;
						((Maps_Level___LogicSystem_LogicSystemScripts.katapulta)katapulta.LogicObject).attachToKatapulta();
					}
					util.Exec("Skip katapulta");
				} else {
			        util.Say("katapulta_error");
				}
			}
				

		}
	}
}
