/*
 * Hooks the owner's Click event so that a click while Status is 0 sends the object to the
 * inventory, calls util.StepProgress, posts an inv_add screen message for slovarik.png, strikes
 * out note g3 and shows the try_read avatar hint.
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
	public class book_pinguin : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public book_pinguin( HOCollected ownerEntity )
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
			// This method never changes Status itself. The slovarik.png added here is what pinguin
			// expects on the cursor at its Status 1.
			if (Owner.Status == 0)
			{
				Owner.FlyToInvertory();
				util.StepProgress();

				GameMap.Instance.AddScreenMessage("inv_add:slovarik.png, 52, 640,slovarik");
				util.StrikeoutNote("g3");
				util.AvatarHelp("try_read");
			}
		}

	}
}
