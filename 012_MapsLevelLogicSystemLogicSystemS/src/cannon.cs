/*
 * Bridges a HOCannon entity's Click event to a screen message. The constructor subscribes a
 * handler that calls Click only while a logic system manager exists, and Click sends
 * "CannonWindow:" followed by the owner's name when the owner is enabled.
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
	public class cannon : LogicEntityObject
	{
		HOCannon __ownerEntity;

		public cannon( HOCannon ownerEntity )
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

		public HOCannon Owner
		{
			get { return __ownerEntity; }
		}





		//AUTODOCSTART
		public void Click()
		{
			if( Owner.Enabled )
			{
				// Appending Owner.Name gives each cannon entity its own message.
				GameMap.Instance.AddScreenMessage( "CannonWindow:" + Owner.Name );
			}
		}
		//AUTODOCEND

	}

}
