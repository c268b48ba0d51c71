/*
 * Runs the same collection flow for the ten l13_Klaksa objects. Each click collects the clicked
 * object, steps progress and updates note b3. Completion posts an inv_add message for klaksa.png,
 * switches avatar help to use_sliz, and enables and shows the object named Imperator.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using Engine.Renderer;
using Engine.FileSystem;

using GameCommon;

using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public class sliz : LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		////////////////////////////////////////////////////////////////////////////////////////////////////

		public sliz( GameEntities.HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate ( Dynamic __entity ) { if( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click(); };
		}

		public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
            string[] objList = new string[]{ 
                                            "l13_Klaksa01_0",
                                            "l13_Klaksa02_0",
                                            "l13_Klaksa03_0",
                                            "l13_Klaksa04_0",
                                            "l13_Klaksa05_0",
                                            "l13_Klaksa06_0",
                                            "l13_Klaksa07_0",
                                            "l13_Klaksa08_0",
                                            "l13_Klaksa09_0",
                                            "l13_Klaksa10_0",                            
            };

            // Items in subj are enabled and made visible only once the whole set is done, through
            // EnableItemsToCollected.
            string[] subj = new string[]{ 
                                         "Imperator"                                         
            };

            if (GameMap.Instance.EasyMode)
            {
                // Collecting comes before the note and the completion check, so the counts they
                // read include this click.
                Owner.ObjectCollected();                
                util.StepProgress();
                util.AddSmallNoteEasyMode("b3", "sliz", objList);

                // With ten names the easy target is ceil(10/2) = 5. After the fifth click the
                // listed objects are disabled and the remaining five are collected automatically.
                if (util.IsAllItemsCollectedEasyMode(objList, subj))
                {
                    util.CollectRestObjects(objList, true);
                    GameMap.Instance.AddScreenMessage("inv_add:klaksa.png, 31, 643");
                    util.AvatarHelp("use_sliz");
                }
            }
            else
            {
		        // Normal mode ignores clicks on a disabled object and requires all ten to be
		        // collected. A name that does not resolve to an HOCollected keeps the check false.
		        if (Owner.Enabled)
		        {
                    Owner.ObjectCollected();                
			        util.StepProgress();
                    util.AddSmallNote("b3", "sliz", objList);

                    if (util.IsAllItemsCollected(objList, subj))
                    {
                        GameMap.Instance.AddScreenMessage("inv_add:klaksa.png, 31, 643");
                        util.AvatarHelp("use_sliz");
                    }
		        }                
            }
		}
	}
}
