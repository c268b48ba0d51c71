/*
 * Tracks progress over three toy groups: five bear names, four car names and three ball names,
 * which together make up the twelve-name bears list. Each click marks the owner collected and
 * steps progress. For every group it then posts a counter_update message with how many remain and,
 * when that reaches zero, pic_remove and counter_remove messages. Easy mode needs only half of
 * each group, rounded up; normal mode needs the whole group and requires the owner to be enabled.
 * Finishing all groups adds toys.png to the inventory and plays avatar help.
 */
#region Using directives

using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

#endregion

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
   public class presents : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public presents( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

           ownerEntity.Click += delegate (Dynamic __entity) 
           {
               if ( LogicSystemManager.Instance != null )
                   Click();
           };
		}

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
           string[] bears = 
           { 
               "l8_Mishka01_0",
               "l8_Mishka02_0",
               "l8_Mishka03_0",
               "l8_Mishka04_0",
               "l8_Mishka05_0",
               "l8_car01_0",
               "l8_car02_0",
               "l8_car03_0",
               "l8_car04_0",
               "l8_ball01_0",
               "l8_ball02_0",
               "l8_ball03_0",
           };

           string[] santa = 
           { 
               "Santa"
           };

           string[] bear = 
           { 
               "l8_Mishka01_0",
               "l8_Mishka02_0",
               "l8_Mishka03_0",
               "l8_Mishka04_0",
               "l8_Mishka05_0",
           };

           string[] car = 
           { 
               "l8_car01_0",
               "l8_car02_0",
               "l8_car03_0",
               "l8_car04_0",
           };

           string[] ball = 
           { 
               "l8_ball01_0",
               "l8_ball02_0",
               "l8_ball03_0",
           };

            // Easy mode skips the Enabled check, so any click on the owner counts.
            if (GameMap.Instance.EasyMode)
            {
                Owner.ObjectCollected();
                util.StepProgress();

                // The requirement is half the group rounded up: five bears give ceil(2.5) = 3, so
                // after one bear is collected the counter shows 3 - 1 = 2.
                int ball_count = (int)Math.Ceiling((float)(bear.Length / 2f));
                int ball_count1 = ball_count - util.CollectedItemsCount(bear);
                GameMap.Instance.AddScreenMessage("counter_update:bear, " + ball_count1);

                if (ball_count1 == 0)
                {
                    // At zero the whole group is passed to ObjectsDisable, and then its picture
                    // and counter are removed.
                    util.ObjectsDisable(bear);
                    GameMap.Instance.AddScreenMessage("pic_remove:bear.png");
                    GameMap.Instance.AddScreenMessage("counter_remove:bear");
                }

                // For four cars the requirement is ceil(2.0) = 2.
                int car_count = (int)Math.Ceiling((float)(car.Length / 2f));
                int car_count1 = car_count - util.CollectedItemsCount(car);
                GameMap.Instance.AddScreenMessage("counter_update:car, " + car_count1);

                if (car_count1 == 0)
                {
                    util.ObjectsDisable(car);
                    GameMap.Instance.AddScreenMessage("pic_remove:car.png");
                    GameMap.Instance.AddScreenMessage("counter_remove:car");
                }

                // For three balls the requirement is ceil(1.5) = 2, so collecting two balls brings
                // this counter to zero.
                int ball_count_1 = (int)Math.Ceiling((float)(ball.Length / 2f));
                int ball_count1_1 = ball_count_1 - util.CollectedItemsCount(ball);
                GameMap.Instance.AddScreenMessage("counter_update:ball, " + ball_count1_1);

                if (ball_count1_1 == 0)
                {
                    util.ObjectsDisable(ball);
                    GameMap.Instance.AddScreenMessage("pic_remove:ball.png");
                    GameMap.Instance.AddScreenMessage("counter_remove:ball");
                }

                // Easy-mode completion is judged from the three counters, not from
                // IsAllItemsCollected. It also enables "Santa" and passes the full twelve-name
                // list to CollectRestObjects.
                if (ball_count1 == 0 && car_count1 == 0 && ball_count1_1 == 0)
                {
                    util.ObjectEnable("Santa");
                    util.CollectRestObjects(bears, true);
                    GameMap.Instance.AddScreenMessage("inv_add:toys.png, 32, 640");
                    util.AvatarHelp("give_toys");
                }
            }
            else if (Owner.Enabled)
            {
                Owner.ObjectCollected();
                util.StepProgress();

                // Normal mode needs every member of the group; for example, five bears with four
                // collected shows 1.
                int bear_counter = bear.Length - util.CollectedItemsCount(bear);
                GameMap.Instance.AddScreenMessage("counter_update:bear, " + bear_counter);

                if (bear_counter == 0)
                {
                    GameMap.Instance.AddScreenMessage("pic_remove:bear.png");
                    GameMap.Instance.AddScreenMessage("counter_remove:bear");
                }

                int car_counter = car.Length - util.CollectedItemsCount(car);
                GameMap.Instance.AddScreenMessage("counter_update:car, " + car_counter);

                if (car_counter == 0)
                {
                    GameMap.Instance.AddScreenMessage("pic_remove:car.png");
                    GameMap.Instance.AddScreenMessage("counter_remove:car");
                }

                int ball_counter = ball.Length - util.CollectedItemsCount(ball);
                GameMap.Instance.AddScreenMessage("counter_update:ball, " + ball_counter);

                if (ball_counter == 0)
                {
                    GameMap.Instance.AddScreenMessage("pic_remove:ball.png");
                    GameMap.Instance.AddScreenMessage("counter_remove:ball");
                }

                // Completion here is decided by IsAllItemsCollected over the twelve names against
                // "Santa", separately from the three counters.
                if (util.IsAllItemsCollected(bears, santa))
                {
                    GameMap.Instance.AddScreenMessage("inv_add:toys.png, 32, 640");
                    util.AvatarHelp("give_toys");
                }
            }
       }
   }
}
