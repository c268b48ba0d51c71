/*
 * Two-click pickup. At Status 0, a click plays error_lopata, disables the owner, enables
 * l8_Telega_0, adds note b4 for it and shows the move_telega hint. At Status 1, the object flies
 * to the inventory, lopata1.png is added, Chykcha is enabled and note b3 is struck out.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Renderer;
using GameEntities;
using System.Windows;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class lopata : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public lopata( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
				{
					Click();
				}
			};
		}

		[FieldSerialize]
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// The Status 1 branch leaves Status unchanged. chukcha at Status 1 takes the
			// lopata1.png added there.
			if (Owner.Status == 0)
			{
				util.Say("error_lopata");
				Owner.Status = 1;
				Owner.Enabled = false;

				util.ObjectEnable("l8_Telega_0");
				string[] item = { "l8_Telega_0" }; util.AddSmallNote("b4", "telega", item);
				util.AvatarHelp("move_telega");
				return;
			}
			if (Owner.Status == 1)
			{
				Owner.FlyToInvertory();
				util.StepProgress();

				GameMap.Instance.AddScreenMessage("inv_add:lopata1.png, 34, 636");

				util.ObjectEnable("Chykcha");

				//write note
				util.StrikeoutNote("b3");
				util.AvatarHelp("give_lopata");
			}
		}

	}
}
