/*
 * On the first click (Status 0), opens the "alien4a" dialog, adds notes c4 and c5 and moves Status
 * to 1. A click at status 1 opens the FifteenProvodkaPuzzle GUI directly, the same one map opens
 * when "alien4a" closes.
 */
using Engine;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.Utils;
using Engine.FileSystem;
using GameEntities;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class alien_robot : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public alien_robot( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
				if (Owner.Status==0){
				util.SayNPC("alien","alien4a");
				Owner.Status=1;
				util.ObjectHide("Question_Alien3");
				util.AvatarHelp("fix_provoda");
				util.AddSmallNote("c4","fix_provoda");
				util.AddSmallNote("c5","\n");
				}
				else if (Owner.Status==1){
				// The owner is not disabled at status 0 and Status stays 1 here, so repeated
				// clicks keep reopening the puzzle.
				util.Exec("FifteenPuzzle FifteenProvodkaPuzzle.gui");
				}

	}
}
}
