/*
 * Logic for the cellar entry object. Clicking it while it is enabled turns on the cellar toggle,
 * hides its question marks and adds the sapphire notes a10, a10z and a11. The a11 note tracks
 * util.pogrebAlmazNames. The object then disables itself, so this setup runs only while it is
 * enabled.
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
	public class pogreb : LogicEntityObject
	{
        private GameEntities.HOCollected __ownerEntity;

		public pogreb(GameEntities.HOCollected ownerEntity)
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

        public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }

        public void Click()
        {
            if (!Owner.Enabled)
                return;

            util.VisibleQuestionMark("l6_pogreb_0", false);
            util.Toggle("TogglePogreb", true);

            util.AddSmallNote("a10", "get_sapfires");
            util.AddSmallNote("a10z", "\n");
            util.AddSmallNote("a11", "sapfir", util.pogrebAlmazNames);

            util.VisibleQuestionMark(Owner.Name, false);
            // Disabling the object comes last, so the guard at the top rejects any later click and
            // the notes are not added a second time.
            Owner.Enabled = false;
        }

        public void PostCreated(bool loaded)
        {
            // Loading a saved game lifts the global help index; a new map resets status to 0.
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World)
            {
                if (util.GlobalHelpIndex < Owner.HelpIndex)
                    util.GlobalHelpIndex = Owner.HelpIndex;
            }
            else
                Owner.Status = 0;
        }
	};
}
