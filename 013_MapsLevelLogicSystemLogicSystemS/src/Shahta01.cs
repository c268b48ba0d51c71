/*
 * Runs the click-driven quest for the l6_Shahta01_0 object through Status values 0, 1, 2, 3 and 5.
 * The constructor routes the owner's Click and PostCreated events into this class. Click starts
 * the quest only when the other two Shahta objects are idle. It then advances when the cursor
 * holds Instrument.png, toggles a scene manager, and on status 3 starts the l6_vagonetka03_0
 * object and retires the owner. util.ShahtaName, util.ShahtaIndex and util.GlobalHelpIndex are
 * shared with the sibling Shahta scripts.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class Shahta01 : LogicEntityObject
    {

        private HOCollected __ownerEntity;
        /// <summary>
        /// Set when status goes from 1 to 2 and on each status 2 click, and read at status 3. It
        /// stays null if neither step has run on this instance since it was created.
        /// </summary>
        private ToggleSceneManager toggler;

        public Shahta01( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            // Both handlers are skipped while LogicSystemManager.Instance is null, so events
            // raised without a logic system change nothing.
            ownerEntity.Click += delegate( Dynamic __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Click();
            };
            ownerEntity.PostCreated += delegate ( Entity __entity, bool loaded )
            {
                if( LogicSystemManager.Instance != null )
                    PostCreated( loaded );
            };
        }

        new public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        #region Event handlers

        public void Click()
        {
            // Status 3 ends by setting Enabled to false, so a finished owner ignores every later
            // click.
            if (!Owner.Enabled)
                return;

            int island02Status = util.ObjectGetStatus("l6_Shahta02_0");
            int island03Status = util.ObjectGetStatus("l6_Shahta03_0");
            
            // начало квеста: найти инструменты
            if (Owner.Status == 0)
            { 
                // The quest starts only if each of l6_Shahta02_0 and l6_Shahta03_0 has status 0 or
                // 5, so at most one of the three can be between 1 and 3 through this path.
                if( (island02Status == 0 || island02Status == 5)&& (island03Status == 0 || island03Status == 5))
                {
                    util.Say("shahta02_me");
                    Owner.Status = 1;

                    string[] instruments = new string[] { "l6_pila_0", "l6_lopata_0", "l6_kuvalda_0", "l6_Topor_0",
                    "l6_Kluch_0", "l6_Ploskogubci_0", "l6_Otvertka_0"};

                    util.ObjectsEnable(instruments);
                    // Pre-increments give the owner index n+1 and all seven tools n+2, where n is
                    // GlobalHelpIndex before this click.
                    util.SetHelpIndex(Owner.Name, ++util.GlobalHelpIndex);
                    util.SetHelpIndex(instruments, ++util.GlobalHelpIndex);
                    util.AvatarHelp("find_tools");

                    const float x_position = 191;
                    // добавляем инструменты-метки в заметки
                    for (int i = 0; i < instruments.Length; ++i)
                    {
                        // For i from 0 to 6 the position is 191 + i*38, so 191, 229, ... 419.
                        // "l6_pila_0" becomes the picture "l6_pila.png", which is also stored
                        // under its item name in SmallNoteKeys.
                        GameMap.Instance.AddScreenMessage(string.Format("pic_add:{0}, 65, {1}", instruments[i].Replace("_0", ".png"), x_position + i * 38));
                        util.SmallNoteKeys[instruments[i]] = instruments[i].Replace("_0", ".png");
                    }

                    return;
                }

                // This is reached only when the start test failed. If l6_Shahta02_0 is 0 or 5,
                // then l6_Shahta03_0 must be busy, so the check below always passes and plays its
                // line.
                if (island02Status == 5 || island02Status == 0)
                {
                    if (island03Status != 5 && island03Status != 0)
                        util.Say("shahta_complete03_me");
                    return;
                }
                util.Say("shahta_complete01_me");
                return;
            }
            // инструменты найдены, можно составлять конструкции
            else if (Owner.Status == 1)
            {
                // Status 1 advances only while the cursor holds Instrument.png, which is then
                // removed from the inventory. Any other click repeats the start line.
                if (GameMap.Instance.IsCursor("Instrument.png"))
                {
                    GameMap.Instance.AddScreenMessage("inv_remove:Instrument.png");
                    util.ShahtaName = Owner.Name;
                    Owner.Status = 2;

                    HOCollected dosky = util.GetObject("l6_Doski_0") as HOCollected;
                    if( dosky != null )
                    {
                        dosky.AddTimer();
                        // The l6_Doski_0 object is collected only if it exists and is an
                        // HOCollected; otherwise this step is skipped silently.
                        dosky.ObjectCollected();
                    }
                    

                    util.Say("shahta_free");
                    util.AvatarHelp("mine_dimond");

                    // After StepProgress, the toggle manager for the current ShahtaIndex is kept,
                    // e.g. ShahtaIndex 1 gives "ToggleShahta01".
                    util.StepProgress();

                    // корректируем состояние переключателя на случай ГР
                    toggler = util.GetToggleSceneManager("ToggleShahta0" + util.ShahtaIndex);
                }
                else
                    util.Say("shahta02_me");

                return;
            }
            // возле каньона, нужно включить шахту
            else if (Owner.Status == 2)
            {
                // Each status 2 click toggles the manager named from the current ShahtaIndex and
                // replaces toggler with the result.
                toggler = util.Toggle("ToggleShahta0" + util.ShahtaIndex, true);
                return;
            }
            // шахта пройдена, пора проложить дорогу
            else if (Owner.Status == 3)
            {
                // ShahtaIndex is incremented first, so the next Shahta script builds its toggle
                // name from the next number.
                util.ShahtaIndex++;
                util.ObjectDisable(Owner.Name);
                HOCollected vagonetka = util.GetObject("l6_vagonetka03_0") as HOCollected;
                if (vagonetka != null)
                {
                    // коректируем состояния переключателя на случай ГР
                    if (toggler != null)
                        toggler.ForceSetToggledObjectVisible(vagonetka.Name);

                    util.ObjectEnable("l6_vagonetka03_0");

                    vagonetka.MoveOnPath = MoveTypes.PathEntityMove;
                    util.ObjectChangeStatus("l6_vagonetka03_0", 1);
                }
                util.ObjectHideParticles(Owner.Name, "Shine");
                util.ShahtaName = string.Empty;
                // Status 5 plus Enabled false makes this object count as idle for the start test
                // in the sibling scripts. CheckAlmazState runs last, after all these updates.
                Owner.Status = 5;
                Owner.Enabled = false;
                util.CheckAlmazState();
            }
        }

        public void PostCreated(bool loaded)
        {
            // In World serialization mode the stored status is kept. ShahtaName is restored for
            // statuses 1 and 2, and GlobalHelpIndex is raised to at least this owner's HelpIndex,
            // so later pre-increments hand out larger indices. In any other mode the status is
            // reset to 0.
            if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
            {

                if (Owner.Status == 2 || Owner.Status == 1)
                    util.ShahtaName = Owner.Name;

                if (util.GlobalHelpIndex < Owner.HelpIndex)
                    util.GlobalHelpIndex = Owner.HelpIndex;
            }
            else
            {
                Owner.Status = 0;
            }
        }

        #endregion
    }
}
