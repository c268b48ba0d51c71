/*
 * Handles clicks on any of the seven l13_List objects. Each click marks the clicked one collected,
 * advances the progress bar and refreshes note a3 with how many are left. When the set is
 * complete, an inv_add screen message for list.png is posted and avatar help switches to
 * make_recept. Easy mode needs only half the set and collects the rest automatically.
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
	public class listik : LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		////////////////////////////////////////////////////////////////////////////////////////////////////

		public listik( GameEntities.HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate ( Dynamic __entity ) { if( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click(); };
		}

		public GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
            string[] objList = new string[]
            { 
                "l13_List01_0", 
                "l13_List02_0", 
                "l13_List03_0",
                "l13_List04_0",
                "l13_List05_0",
                "l13_List06_0",
                "l13_List07_0"
            };

            string[] subj = new string[]{ "" };

            // Easy mode does not test Enabled. Completion needs ceil(7/2) = 4 objects, and
            // CollectRestObjects then collects the other three, each with its own progress step.
            if (GameMap.Instance.EasyMode)
            {
                Owner.ObjectCollected();
                util.StepProgress();
                util.AddSmallNoteEasyMode("a3", "obrivok", objList);
                                
                if (util.IsAllItemsCollectedEasyMode(objList, subj))
                {
                    util.CollectRestObjects(objList, true);
                    GameMap.Instance.AddScreenMessage("inv_add:list.png, 37, 636,listik");
                    util.AvatarHelp("make_recept");
                }
            }
            else
            {
                // In normal mode all seven must be collected before the inv_add message is sent.
                if (Owner.Enabled)
                {
                    Owner.ObjectCollected();
                    util.StepProgress();
                    util.AddSmallNote("a3", "obrivok", objList);
                    
                    if (util.IsAllItemsCollected(objList, subj))
                    {            
                        GameMap.Instance.AddScreenMessage("inv_add:list.png, 37, 636,listik");
                        util.AvatarHelp("make_recept");
                    }
                }
            }
		}
	}
}
