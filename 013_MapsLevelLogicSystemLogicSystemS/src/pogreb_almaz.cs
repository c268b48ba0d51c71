/*
 * Logic for a cellar sapphire, driven by its Status. At status 0, a click only voices a line and
 * enables l6d_Gira_0 with the next help index. When this object's track finishes at status 0, its
 * status becomes 1 and its help index moves to one above Gira's. At status 1, a click collects it,
 * enables l6d_almaz02_0 and refreshes the sapphire note. Once every name in util.pogrebAlmazNames
 * is collected, it also closes the cellar toggle and opens the chest. Status then becomes 2, where
 * this Click has no branch.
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
	public class pogreb_almaz : LogicEntityObject
	{
        private GameEntities.HOCollected __ownerEntity;

		public pogreb_almaz(GameEntities.HOCollected ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Click( );
			};

			ownerEntity.TrackFinished += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				TrackFinished( );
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

            if (Owner.Status == 0)
            {
                util.Say("pogreb_1");
                HOCollected gira = util.GetObject("l6d_Gira_0");
                if (gira != null)
                {
                    gira.Enabled = true;
                    // Putting Gira's help index one above this object's makes Gira the next hint
                    // target.
                    gira.HelpIndex = Owner.HelpIndex + 1;
                }
            }
            else if (Owner.Status == 1)
            {
                Owner.ObjectCollected();
                util.ObjectEnable("l6d_almaz02_0");
                util.StepProgress();
                util.AddSmallNote("a11", "sapfir", util.pogrebAlmazNames);
                util.StepProgress();
                util.AvatarHelp("sapfir_pogreb");

                // Example: if the list holds three names, only the click that brings the collected
                // count to three opens the chest.
                if (util.CollectedItemsCount(util.pogrebAlmazNames) == util.pogrebAlmazNames.Length)
                {
                    util.RemoveNotes("a1");

                    GameMap.Instance.AddScreenMessage("inv_add:Sapfir.png, 29, 642");

                    util.Toggle("TogglePogreb", false);

                    util.ObjectEnable("l6_Sunduk-verh_0");
                    // The assignment inside the call raises the global help index by one and
                    // passes the new value, so the chest becomes the next hint.
                    util.SetHelpIndex("l6_Sunduk-verh_0", util.GlobalHelpIndex = util.GlobalHelpIndex + 1);
                    util.ObjectDisable("l6_Dragon02");

                    util.AvatarHelp("sapfir_sunduk");
                }

                Owner.Status = 2;
            }
        }

        public void TrackFinished()
        {
            if (Owner.Status == 0)
            {
                Owner.Status = 1;
                HOCollected gira = util.GetObject("l6d_Gira_0");
                if (gira != null) Owner.HelpIndex = gira.HelpIndex + 1;
            }
        }


        public void PostCreated(bool loaded)
        {
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;
        }
	};
}
