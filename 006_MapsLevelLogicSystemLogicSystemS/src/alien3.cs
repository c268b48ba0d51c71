/*
 * Runs a two-stage click exchange like alien2, keyed on Owner.Status. At 0 it opens "alien3a";
 * when that dialog closes, map gives the chertej item and enables the six robot parts that
 * robot_items counts. At 1 it accepts robot_items.png from the cursor, shows and enables the UFO
 * robot, and moves Status to 2.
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
	public class alien3 : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public alien3( HOCollected ownerEntity )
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
							   util.SayNPC("alien","alien3a");
								Owner.Status=1;
								util.ObjectHide("Question_Alien3");
								Owner.Enabled=false;
								}
				else
				if (Owner.Status==1){
						// A wrong cursor keeps Status at 1 so another click can retry. No branch
						// handles 2, so clicks after success do nothing.
						if (GameMap.Instance.IsCursor("robot_items.png")){

								util.StepProgress();
								util.StrikeoutNote("c1");
								util.RemoveNotes("c3");
								Owner.Status=2;
								Owner.Enabled=false;
								util.ObjectHide("Question_Alien3");
								// Takes back the robot_items.png item that robot_items adds when
								// all six parts are found.
								GameMap.Instance.AddScreenMessage("inv_remove:robot_items.png");
								util.ObjectHide("Alien3");
								util.ObjectShow("l12_Ufo-Robot_0");
								util.ObjectEnable("l12_Ufo-Robot_0");
								util.ObjectShow("Question_Alien3");
								util.AvatarHelp("speak_alien");
							}
						else{
							util.Say("error_robot");
						}
				}
		}

	}
}
