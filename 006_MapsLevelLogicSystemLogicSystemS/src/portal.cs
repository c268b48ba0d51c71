/*
 * Drives the portal through its Status stages. At 0 a click opens the dynamite puzzle. At 1 to 3
 * the piano, trumpet or balalaika cursor opens the matching music puzzle and resets the inventory
 * cursor, and any other cursor says error_portal. At 4 a click closes the stage: it advances
 * progress, sets Status 5, disables the owner, removes note groups e and f, gives a hint and
 * enables Dancer_Src. Then mult runs the designer method of the same name. afterMult switches to
 * Camera2 and clears the sound of StaticSound.
 */
using GameEntities;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
    public class portal : Engine.EntitySystem.LogicSystem.LogicEntityObject
    {
        private GameEntities.HOCollected __ownerEntity;
        public portal(GameEntities.HOCollected ownerEntity)
            : base(ownerEntity)
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Click += new HOCollected.ClickDelegate(delegate(GameEntities.Dynamic __entity)
            {
                if (Engine.EntitySystem.LogicSystemManager.Instance != null)
                {
                    Click();
                }
            });
        }

        public GameEntities.HOCollected Owner
        {
            get
            {
                return __ownerEntity;
            }
        }

        public void Click()
        {
            if (Owner.Status == 0)
            {
                util.Exec(@"DinamitPuzzle DinamitPuzzle.gui");
            }
            else if (Owner.Status == 1 || Owner.Status == 2 || Owner.Status == 3)
            {
                // The cursor checks run in order, so only the first matching icon opens a puzzle.
                if (GameEntities.GameMap.Instance.IsCursor(@"piano.png"))
                {
                    util.Exec(@"MusicPuzzle PianoPuzzle.gui");
                    GameEntities.GameMap.Instance.AddScreenMessage(@"inv_reset");
                }
                else if (GameEntities.GameMap.Instance.IsCursor(@"tryba2.png"))
                {
                    util.Exec(@"MusicPuzzle TrubaPuzzle.gui");
                    GameEntities.GameMap.Instance.AddScreenMessage(@"inv_reset");
                }
                else if (GameEntities.GameMap.Instance.IsCursor(@"balalaika.png"))
                {
                    util.Exec(@"MusicPuzzle BalalaikaPuzzle.gui");
                    GameEntities.GameMap.Instance.AddScreenMessage(@"inv_reset");
                }
                else
                {
                    util.Say(@"error_portal");
                }
            }
            else if (Owner.Status == 4)
            {
                util.StepProgress();
                // Status 5 matches no branch, so later clicks on the portal do nothing.
                Owner.Status = 5;
                Owner.Enabled = false;
                util.RemoveNotes(@"e");
                util.RemoveNotes(@"f");
                util.AvatarHelp(@"speak_android");
                // Dancer_Src is enabled before mult runs, and it is the entity whose marker
                // android_src hides.
                util.ObjectEnable(@"Dancer_Src");
                mult();
            }
        }

        public void mult()
        {
            LogicClass MultiplicationClass;
            // Looks up the map logic class named portal and executes its designer method mult,
            // passing this instance and an empty argument array.
            MultiplicationClass = LogicSystemManager.Instance.MapClassManager.GetByName("portal");
            LogicDesignerMethod Method;
            Method = (LogicDesignerMethod)MultiplicationClass.GetMethodByName("mult");
            Method.Execute(this, new object[] { });
        }
        public void afterMult()
        {
            GameEntities.GameMap.Instance.AddScreenMessage("setCamera:Camera2");
            // If no entity named StaticSound of type StaticSound exists, only the camera changes.
            var c = Engine.EntitySystem.Entities.Instance.GetByName("StaticSound") as StaticSound;
            if (c != null)
                c.SoundName = null;
        }

    }
}
