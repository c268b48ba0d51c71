/*
 * Logic for the catapult object. A click on an enabled catapult opens the Katapulta window and
 * runs the skip command for it. After creation, the owner's own horizontal value is passed back
 * through its setter, and the global help index is lifted when a saved game is loaded.
 */
using Engine;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class katapulta : LogicEntityObject
	{
        private GameEntities.HOKatapulta __ownerEntity;

		public katapulta(GameEntities.HOKatapulta ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Click( );
			};

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				PostCreated( loaded );
			};

		}

        public new GameEntities.HOKatapulta Owner { get { return __ownerEntity; } }

        public void Click()
        {
            if (!Owner.Enabled)
                return;
            GameMap.Instance.ShowWindow("Katapulta");
            util.Exec("Skip katapulta");
        }

        public void PostCreated(bool loaded)
        {
            // Passing the current value back through SetHorizontalValue makes whatever the setter
            // does run again for the state the catapult was created or loaded with.
            Owner.SetHorizontalValue( Owner.GetHorizontalValue() );

            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;
        }
	};
}
