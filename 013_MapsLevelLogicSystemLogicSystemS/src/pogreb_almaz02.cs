/*
 * Logic for the second cellar sapphire. Its Status flow matches pogreb_almaz, but it is tied to
 * the box. At status 0, a click voices a line and enables l6d_Box01_0 with the next help index.
 * pogreb_box01 sets status 1 on the object named l6d_almaz02_0 when the box's track finishes. At
 * status 1, a click collects this sapphire, enables l6d_almaz03_0 and refreshes the sapphire note.
 * When all names in util.pogrebAlmazNames are collected, it also closes the cellar toggle and
 * opens the chest. Status then becomes 2.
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
	public class pogreb_almaz02 : LogicEntityObject
	{
        private GameEntities.HOCollected __ownerEntity;

		public pogreb_almaz02(GameEntities.HOCollected ownerEntity)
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

            if (Owner.Status == 0)
            {
                util.Say("pogreb_2");
                HOCollected box = util.GetObject("l6d_Box01_0");
                if (box != null)
                {
                    box.Enabled = true;
                    box.HelpIndex = Owner.HelpIndex + 1;
                }
            }
            else if (Owner.Status == 1)
            {
                Owner.ObjectCollected();
                util.ObjectEnable("l6d_almaz03_0");
                util.StepProgress();
                util.AddSmallNote("a11", "sapfir", util.pogrebAlmazNames);
                util.StepProgress();
                util.AvatarHelp("sapfir_pogreb");

                // The whole list is counted, so whichever sapphire is collected last is the one
                // that opens the chest.
                if (util.CollectedItemsCount(util.pogrebAlmazNames) == util.pogrebAlmazNames.Length)
                {
                    util.RemoveNotes("a1");

                    GameMap.Instance.AddScreenMessage("inv_add:Sapfir.png, 29, 642");

                    util.Toggle("TogglePogreb", false);

                    util.ObjectEnable("l6_Sunduk-verh_0");
                    // Raises the global help index by one and gives the new value to the chest.
                    util.SetHelpIndex("l6_Sunduk-verh_0", util.GlobalHelpIndex = util.GlobalHelpIndex + 1);
                    util.ObjectDisable("l6_Dragon02");

                    util.AvatarHelp("sapfir_sunduk");
                }

                Owner.Status = 2;
            }
        }

        public void PostCreated(bool loaded)
        {
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;
        }
	};
}
