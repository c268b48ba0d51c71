/*
 * Drives the l6_Shahta02_0 object through Status 0, 1, 2, 3 and 5 in the same pattern as its
 * sibling Shahta scripts. Here the start enables nine l6_Dinamit items and adds small notes for
 * them, and the advance needs Dinamit.png on the cursor. The advance also starts a timed "Explode"
 * particle effect, and Tick counts that effect down. When the count runs out, Tick calls Click
 * again, so the status 2 toggle follows the explosion without another player click. Shared util
 * state (ShahtaName, ShahtaIndex, GlobalHelpIndex) links it to the other scripts.
 */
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
    public class Shahta02 : LogicEntityObject
    {
        private HOCollected __ownerEntity;
        private ToggleSceneManager toggler;
        /// <summary>
        /// Set to true only in the status 1 to 2 step and cleared by Tick when the countdown ends.
        /// </summary>
        private bool particleEnabled;
        /// <summary>
        /// Seconds left before Tick hides the explosion particles and calls Click. It counts down
        /// from 4 and is never set back to 4 in this class.
        /// </summary>
        private float particleTime = 4.0f;

        public Shahta02( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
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
            // Tick is hooked here only; Shahta01 and Shahta03 have no per-tick work.
            ownerEntity.Tick += delegate ( Entity __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Tick();
            };
        }

        new public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        #region Event handlers

        public void Click()
        {
            if (!Owner.Enabled)
                return;

            int island01Status = util.ObjectGetStatus("l6_Shahta01_0");
            int island03Status = util.ObjectGetStatus("l6_Shahta03_0");
            
            // начало квеста: найти динамит
            if (Owner.Status == 0)
            { 
                // The start requires each of l6_Shahta01_0 and l6_Shahta03_0 to be at status 0 or
                // 5.
                if( (island01Status == 0 || island01Status == 5) && (island03Status == 0 || island03Status == 5))
                {
                    util.Say("shahta01_me");
                    Owner.Status = 1;

                    string[] dinamit = new string[] {"l6_Dinamit01_0", "l6_Dinamit02_0", "l6_Dinamit03_0", "l6_Dinamit04_0",
                        "l6_Dinamit05_0", "l6_Dinamit06_0", "l6_Dinamit07_0", "l6_Dinamit08_0", "l6_Dinamit09_0"};

                    util.ObjectsEnable(dinamit);
                    // The owner gets help index n+1 and all nine dynamite items get n+2.
                    util.SetHelpIndex(Owner.Name, ++util.GlobalHelpIndex);
                    util.SetHelpIndex(dinamit, ++util.GlobalHelpIndex);
                    util.AvatarHelp("find_dinamite");
                    util.AddSmallNote("a11", "find_dinamite");
                    util.AddSmallNote("a11z", "\n");

                    // The a12 note goes through the easy-mode call in easy mode and the normal
                    // call otherwise. In both cases the same nine names are passed.
                    if (GameMap.Instance.EasyMode)
                        util.AddSmallNoteEasyMode("a12", "dinamit", dinamit);
                    else
                        util.AddSmallNote("a12", "dinamit", dinamit);

                    return;
                }

                // If l6_Shahta01_0 is idle here, l6_Shahta03_0 must be busy, because the start
                // test failed, so that line always plays.
                if (island01Status == 5 || island01Status == 0)
                {
                    if (island03Status != 5 && island03Status != 0)
                        util.Say("shahta_complete03_me");
                    return;
                }
                util.Say("shahta_complete02_me");
                return;
            }
            // динамит собран, можно взрывать камень
            else if (Owner.Status == 1)
            {
                // Dinamit.png is the item that dinamit.Click adds to the inventory once enough
                // dynamite is collected. It is removed here before the status change.
                if (GameMap.Instance.IsCursor("Dinamit.png"))
                {
                    GameMap.Instance.AddScreenMessage("inv_remove:Dinamit.png");

                    // This arms Tick. About 4 seconds of ticks later, Tick hides "Explode" and
                    // calls Click at status 2, which performs the toggle.
                    particleEnabled = true;
                    util.ObjectShowParticles(Owner.Name, "Explode");
                    Owner.PlaySound("HO/Sounds/main_explose.ogg");

                    // l6_Stone_0 is hidden at once; the status then becomes 2.
                    util.ObjectHide("l6_Stone_0");
                    Owner.Status = 2;
                    util.Say("shahta_free");
                    util.AvatarHelp("mine_dimond");

                    util.StepProgress();

                    util.ShahtaName = Owner.Name;
                    
                    // корректируем состояние переключателя на случай ГР
                    toggler = util.GetToggleSceneManager("ToggleShahta0" + util.ShahtaIndex);
                }
                else
                    util.Say("shahta01_me");
            }
            // возле каньона, нужно включить шахту
            else if (Owner.Status == 2)
            {
                toggler = util.Toggle("ToggleShahta0" + util.ShahtaIndex, true);
            }
            // шахта пройдена, пора проложить дорогу
            else if (Owner.Status == 3)
            {
                // Unlike statuses 0 and 1, this branch has no return, but it is the last branch,
                // so the effect is the same.
                util.ShahtaIndex++;
                util.ObjectDisable(Owner.Name);
                HOCollected vagonetka = util.GetObject("l6_vagonetka02_0") as HOCollected;
                if (vagonetka != null)
                {
                    // коректируем состояния переключателя на случай ГР
                    if (toggler != null)
                        toggler.ForceSetToggledObjectVisible(vagonetka.Name);

                    util.ObjectEnable("l6_vagonetka02_0");

                    vagonetka.MoveOnPath = MoveTypes.PathEntityMove;
                    util.ObjectChangeStatus("l6_vagonetka02_0", 1);
                }
                util.ObjectHideParticles(Owner.Name, "Shine");
                // "Explode" is hidden as well, in case the owner reaches status 3 before Tick has
                // cleared it.
                util.ObjectHideParticles(Owner.Name, "Explode");
                util.ShahtaName = string.Empty;
                Owner.Status = 5;
                Owner.Enabled = false;
                util.CheckAlmazState();
            }
        }

        public void PostCreated(bool loaded)
        {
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

        public void Tick()
        {
            // The countdown runs only while the owner is enabled and the flag is set.
            // Entity.TickDelta is subtracted each tick until the value is at or below zero.
            if( Owner.Enabled && particleEnabled )
            {
                particleTime -= Entity.TickDelta;

                if( particleTime <= 0.0f )
                {
                    util.ObjectHideParticles( Owner.Name, "Explode" );
                    particleEnabled = false;
                    // Click is called after particleEnabled is cleared, so this fires once. By
                    // then Status is 2, so the toggle branch runs.
                    Click();
                }
            }
        }

        #endregion
    }
}
