/*
 * Connects an HOCollected entity's Click and DoAction events to this logic object. The first click
 * at Status 0 plays crazy_cat, shows the cat_use_cannon hint, sets Status 1 and disables the
 * entity, and each DoAction plays the cat hit sound.
 */
using GameCommon;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Logic class fot EntityObject
	/// </summary>
	public class Cat: LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="Cat"/> class.
		/// </summary>
		public Cat(
			HOCollected ownerEntity
			)
			:
			base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			// Handlers return early while LogicSystemManager.Instance is null, so no script step
			// runs until the logic system exists.
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				
				Click(  );
			};

			ownerEntity.DoAction += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
					return;
				DoAction(  );
			};
		}

		public HOCollected Owner
		{
			get{ return __ownerEntity; }
		}

		public void Click(  
		)
		{
			if (Owner.Status == 0)
    		{
        		LevelScriptHelpers.Say("crazy_cat");
        		Owner.Status = 1;
        		Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp("cat_use_cannon");
    		}
		}

		public void DoAction(  
		)
		{
			Owner.PlaySound("HO/Sounds/library_cat_hit.ogg");
		}
	}
}
