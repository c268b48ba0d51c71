/*
 * Steps a conversation through Owner.Status from 0 to 6. Steps 0 to 1, 1 to 2, 3 to 4 and 4 to 5
 * happen on any click. Step 2 to 3 needs the "zont.png" cursor, and step 5 to 6 needs the
 * "sosylki.png" cursor. The snowflake and sosulka scripts add those two items. Each advance hides
 * "Question_Snegovik" and disables the owner. A wrong cursor plays an error line and keeps the
 * current Status. Status 6 or higher does nothing.
 */
using Engine.MapSystem;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
  public class snegovik : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public snegovik( HOCollected ownerEntity )
      : base( ownerEntity )
    {
      __ownerEntity = ownerEntity;
      ownerEntity.Click += delegate( Dynamic __entity )
      {
        if ( LogicSystemManager.Instance != null )
          Click();
      };
    }

    public new HOCollected Owner
    {
      get { return __ownerEntity; }
    }

    public void Click()
    {
      // The first step uses Say; every later line goes through SayNPC with "snegovik".
      if (Owner.Status == 0)
      {
        util.Say("snegovik1a_me");
        Owner.Status = 1;

        util.ObjectHide("Question_Snegovik");
        Owner.Enabled = false;
      }else
      if (Owner.Status == 1)
      {
        util.SayNPC("snegovik", "snegovik2a");
        Owner.Status = 2;

        util.ObjectHide("Question_Snegovik");
        Owner.Enabled = false;
      }else
      if (Owner.Status == 2)
      {
        // Status stays 2 without the "zont.png" cursor, so the player can retry.
        if (GameMap.Instance.IsCursor("zont.png"))
        {
          util.ObjectHide("Question_Snegovik");
          Owner.Status = 3;
          Owner.Enabled = false;

          // The item is consumed, the two open l8_Zont objects are shown, note "k1" is struck, and
          // the "k3" and "k4" notes from the snowflake script are removed.
          GameMap.Instance.AddScreenMessage( "inv_remove:zont.png" );

          util.ObjectShow("l8_Zont-1-open_0");
          util.ObjectShow("l8_Zont-2-open_0");
          util.SayNPC("snegovik", "snegovik3a");
          util.StrikeoutNote("k1");
          util.RemoveNote("k3");
          util.RemoveNote("k4");
        }else
        {
          util.SayNPC("snegovik", "error_snegovik");
        }
      }else
        if (Owner.Status == 3)
        {
          util.SayNPC("snegovik", "snegovik4a");
          Owner.Status = 4;

          util.ObjectHide("Question_Snegovik");
          Owner.Enabled = false;
        }else
          if (Owner.Status == 4)
          {
            util.SayNPC("snegovik", "snegovik5a");
            Owner.Status = 5;

            util.ObjectHide("Question_Snegovik");
            Owner.Enabled = false;
          }else
            if (Owner.Status == 5)
            {
              // Same gate as Status 2, but with "sosylki.png"; a wrong cursor leaves Status at 5.
              if (GameMap.Instance.IsCursor("sosylki.png"))
              {
                util.ObjectHide("Question_Snegovik");
                Owner.Status = 6;
                Owner.Enabled = false;

                GameMap.Instance.AddScreenMessage( "inv_remove:sosylki.png" );                

                util.ObjectHide("Question_Snegovik");
                util.SayNPC("snegovik", "snegovik6a");
                // Strikes "m1" and removes the "m3" note that the sosulka script adds.
                util.StrikeoutNote("m1");
                util.RemoveNote("m3");
              }else
              {
                util.SayNPC("snegovik", "error_snegovik2");
              }
            }
    }
  }
}
