/*
 * While Status is 0, a click with podsnejniki.png on the cursor swaps it in the inventory for
 * chai.png, strikes out note d3, enables Chykcha and shows the give_tea hint. Any other cursor
 * plays error_koster and leaves Status at 0.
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
	public class koster : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public koster( HOCollected ownerEntity )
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
			if (Owner.Status == 0)
			{
				if (GameMap.Instance.IsCursor("podsnejniki.png"))
				{
					// Once Status is 1 no branch matches, so later clicks do nothing. chukcha at
					// Status 3 takes the chai.png added here.
					Owner.Status = 1;
					Owner.Enabled = false;
					GameMap.Instance.AddScreenMessage("inv_remove:podsnejniki.png");
					GameMap.Instance.AddScreenMessage("inv_add:chai.png, 57, 611");

					util.StrikeoutNote("d3");
					util.ObjectEnable("Chykcha");
					util.AvatarHelp("give_tea");
				}
				else
				{
					util.Say("error_koster");
				}
	
				return;
			}

		}

	}
}
