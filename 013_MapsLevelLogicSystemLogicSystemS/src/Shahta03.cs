/*
 * Drives the l6_Shahta03_0 object through Status 0, 1, 2, 3 and 5 like its sibling Shahta scripts.
 * At the start it enables three groups of parts. It draws a picture and a counter for each group
 * and sets util.ObjectsToCollect, halving each group's count in easy mode. The advance needs
 * Gaika-2.png on the cursor and sets the l6_vagonetka011_0 object moving. Status 3 moves
 * l6_vagonetka01_0, retires the owner and calls CheckAlmazState. The local island03Status reads
 * l6_Shahta02_0; together with island01Status it covers the two other Shahta objects.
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
    public class Shahta03 : LogicEntityObject
    {
        private HOCollected __ownerEntity;
        /// <summary>
        /// Kept from the status 1 to 2 step or from the latest status 2 click, and used at status
        /// 3. It stays null if neither step has run on this instance.
        /// </summary>
        private ToggleSceneManager toggler;

        public Shahta03( HOCollected ownerEntity )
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
            int island03Status = util.ObjectGetStatus("l6_Shahta02_0");

            // начало квеста: собрать детали для вагонетки
            if (Owner.Status == 0)
            { 
                // The start requires both l6_Shahta01_0 and l6_Shahta02_0 to be at status 0 or 5.
                if( (island01Status == 0 || island01Status == 5) && (island03Status == 0 || island03Status == 5))
                {
                    util.Say("shahta03_me");
                    Owner.Status = 1;
                    util.AvatarHelp("fix_vagonetka");

                    util.AddSmallNote("a11", "fix_vagonetka");
                    util.AddSmallNote("a11z", "\n");


                    string[] gvozdi1 = new string[] { "l6_koleso02_0", "l6_koleso03_0", "l6_koleso04_0", "l6_koleso05_0" };
                    
                    util.ObjectsEnable(gvozdi1);
                    util.SetHelpIndex(Owner.Name, ++util.GlobalHelpIndex);
                    // The owner gets n+1 and the koleso items n+2. The two later groups reuse that
                    // same index without incrementing it again.
                    util.SetHelpIndex(gvozdi1, ++util.GlobalHelpIndex);

                    // Vertical-looking offset for each group's picture. It starts at 210 and grows
                    // by 50 per group, so the pictures go at 210, 260 and 310, and each counter
                    // sits 10 further on.
                    float eps = 210;

                    // создаем картинку и счетчик для колес
                    GameMap.Instance.AddScreenMessage(string.Format("pic_add:l6_koleso.png, 75, {0}", eps));
                    // In easy mode each counter needs (length+1)/2, which rounds half up with
                    // integer division: 4 koleso gives 2, 5 Shyryp gives 3, 3 Gaika gives 2. In
                    // normal mode it needs the full length.
                    if (GameMap.Instance.EasyMode)
                        GameMap.Instance.AddScreenMessage(string.Format("counter_add:l6_koleso, 33, {0}, {1}", eps + 10, (gvozdi1.Length + 1) / 2 ));
                    else
                        GameMap.Instance.AddScreenMessage(string.Format("counter_add:l6_koleso, 33, {0}, {1}", eps + 10, gvozdi1.Length));

                    eps += 50;

                    string[] gvozdi2 = new string[] { "l6_Shyryp01_0", "l6_Shyryp02_0", "l6_Shyryp03_0", "l6_Shyryp04_0", "l6_Shyryp05_0" };

                    util.ObjectsEnable(gvozdi2);
                    util.SetHelpIndex(gvozdi2, util.GlobalHelpIndex);

                    GameMap.Instance.AddScreenMessage(string.Format("pic_add:l6_shyryp.png, 75, {0}", eps));

                    if (GameMap.Instance.EasyMode)
                        GameMap.Instance.AddScreenMessage(string.Format("counter_add:l6_shyryp, 33, {0}, {1}", eps + 10, (gvozdi2.Length + 1) / 2));
                    else
                        GameMap.Instance.AddScreenMessage(string.Format("counter_add:l6_shyryp, 33, {0}, {1}", eps + 10, gvozdi2.Length));

                    eps += 50;

                    string[] gvozdi3 = new string[] { "l6_Gaika01_0", "l6_Gaika02_0", "l6_Gaika03_0" };

                    util.ObjectsEnable(gvozdi3);
                    util.SetHelpIndex(gvozdi3, util.GlobalHelpIndex);

                    GameMap.Instance.AddScreenMessage(string.Format("pic_add:l6_gaika.png, 75, {0}", eps));

                    if (GameMap.Instance.EasyMode)
                        GameMap.Instance.AddScreenMessage(string.Format("counter_add:l6_gaika, 33, {0}, {1}", eps + 10, (gvozdi3.Length + 1) / 2));
                    else
                        GameMap.Instance.AddScreenMessage(string.Format("counter_add:l6_gaika, 33, {0}, {1}", eps + 10, gvozdi3.Length));


                    // Totals use the same rounding: 2+3+2 = 7 in easy mode, and 4+5+3 = 12
                    // otherwise.
                    if (GameMap.Instance.EasyMode)
                        util.ObjectsToCollect = (gvozdi1.Length + 1) / 2 + (gvozdi2.Length + 1) / 2 + (gvozdi3.Length + 1) / 2;
                    else
                        util.ObjectsToCollect = gvozdi1.Length + gvozdi2.Length + gvozdi3.Length; 

                    return;
                }

                // If l6_Shahta01_0 is idle here, l6_Shahta02_0 must be busy, so
                // shahta_complete01_me always plays in this branch.
                if (island01Status == 5 || island01Status == 0)
                {
                    if (island03Status != 5 && island03Status != 0)
                        util.Say("shahta_complete01_me");
                    return;
                }
                util.Say("shahta_complete02_me");
                return;
            }
            // детали собраны, можно открывать шахту
            else if (Owner.Status == 1)
            {
                // Status 1 advances only while the cursor holds Gaika-2.png, which is removed
                // first. Any other click repeats shahta03_me.
                if (GameMap.Instance.IsCursor("Gaika-2.png") )
                {
                    GameMap.Instance.AddScreenMessage("inv_remove:Gaika-2.png");

                    Owner.Status = 2;
                    util.Say("shahta_free");
                    util.AvatarHelp("mine_dimond");


                    util.ShahtaName = Owner.Name;

                    util.StepProgress();

                    // корректируем состояние переключателя на случай ГР
                    toggler = util.GetToggleSceneManager("ToggleShahta0" + util.ShahtaIndex);

                    // The l6_vagonetka011_0 object is enabled, given a timer and put on path
                    // movement only when it exists as an HOCollected.
                    HOCollected rudnik = util.GetObject("l6_vagonetka011_0") as HOCollected;

                    if (rudnik != null)
                    {
                        rudnik.Enabled = true;
                        rudnik.AddTimer();
                        rudnik.MoveOnPath = MoveTypes.PathEntityMove;
                    }
                }
                else
                    util.Say("shahta03_me");
            }
            // возле каньона, нужно включить шахту
            else if (Owner.Status == 2)
            {
                // Each status 2 click toggles the manager named after the current ShahtaIndex and
                // keeps what Toggle returns.
                toggler = util.Toggle("ToggleShahta0" + util.ShahtaIndex, true);
            }
            // шахта пройдена, пора проложить дорогу
            else if (Owner.Status == 3)
            {
                // ShahtaIndex is incremented before anything else, so the next Shahta script
                // toggles the next numbered manager.
                util.ShahtaIndex++;
                HOCollected vagonetka = util.GetObject("l6_vagonetka01_0") as HOCollected;
                if (vagonetka != null)
                {
                    // This branch sets path movement and status 1 on l6_vagonetka01_0 but does not
                    // call ObjectEnable on it, and the owner object is not disabled by name here.
                    vagonetka.MoveOnPath = MoveTypes.PathEntityMove;

                    // коректируем состояния переключателя на случай ГР
                    if (toggler != null)
                        toggler.ForceSetToggledObjectVisible(vagonetka.Name);

                    util.ObjectChangeStatus("l6_vagonetka01_0", 1);

                }

                util.ObjectHideParticles(Owner.Name, "Shine");
                util.ShahtaName = string.Empty;
                // Status 5 with Enabled false lets the other two Shahta scripts treat this one as
                // idle.
                Owner.Status = 5;
                Owner.Enabled = false;
                util.CheckAlmazState();
            }
        }

        public void PostCreated(bool loaded)
        {
            // World serialization mode keeps the saved status, restores ShahtaName for statuses 1
            // and 2, and lifts GlobalHelpIndex to this HelpIndex. Any other mode resets the status
            // to 0.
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
