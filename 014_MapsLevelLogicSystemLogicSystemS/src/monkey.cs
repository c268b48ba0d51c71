/*
 * Handles a click on a monkey that belongs to a gorilla collection. The click marks the monkey
 * collected, advances progress, adds note d21 and sends an inventory message that removes
 * banan.png. Once every listed gorilla and Pirat_0 count as collected, it adds a monkey.png item
 * and shows Pirat_0's question marker. PostCreated starts the owner's timer.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.Renderer;
using Engine.FileSystem;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic for the map object type "monkey".
	/// </summary>
	public class monkey : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public monkey( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			// These seven names together with Pirat_0 form the completion check; the same seven
			// names are passed along with note d21.
			string[] gorillarus = { "GorillaBig_0", "GorillaBig_1", "GorillaBig_2", "GorillaSmall_0", "GorillaSmall_1", "GorillaSmall_2", "l7_Gorilla03_0" };
			string[] pirats = { "Pirat_0" };

			if(Owner.Enabled)
			{
				Owner.ObjectCollected();

				GameUtil.StepProgress();

				// TextUserData names another object, and that object is disabled on collection.
				GameUtil.ObjectDisable(Owner.TextUserData);

				GameUtil.AddSmallNote("d21", "Monkey", gorillarus);

				GameMap.Instance.AddScreenMessage("inv_remove:banan.png");

				if(GameUtil.IsAllItemsCollected(gorillarus, pirats))
				{
					// The message also carries the numbers 22 and 637 after the item name.
					GameMap.Instance.AddScreenMessage("inv_add:monkey.png, 22, 637");

					GameUtil.AvatarHelp("give_monkey");
					GameUtil.ObjectShow("Question_Pirat_0");
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			Owner.AddTimer();
		}
	}
}
