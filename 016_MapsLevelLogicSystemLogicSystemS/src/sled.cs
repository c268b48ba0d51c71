/*
 * Links a tool pickup to a cleanup task. At Status 0, a metla click flies the item to the
 * inventory, adds "metla3.png", enables the fifteen l8_Sled pieces and adds notes "j3" and "j4". A
 * sled click collects a piece only while the cursor is "metla3.png"; otherwise it plays
 * "error_sled". So sled pieces can be collected only after metla has put that item in play. When
 * the set is complete, "metla3.png" is removed, note "j1" is struck, "j3" and "j4" are removed, a
 * hint plays and "Question_Pinguin" is shown.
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
  public class sled : LogicEntityObject
  {
    /// <summary>
    /// Owner reference exposed through the Owner property, which hides the base property to return
    /// HOCollected.
    /// </summary>
    HOCollected __ownerEntity;

    public sled( HOCollected ownerEntity )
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
      string[] objlist = new string[] 
      { 
        "l8_Sled01_0",
        "l8_Sled02_0",
        "l8_Sled03_0",
        "l8_Sled04_0",
        "l8_Sled05_0",
        "l8_Sled06_0",
        "l8_Sled07_0",
        "l8_Sled08_0",
        "l8_Sled09_0",
        "l8_Sled10_0",
        "l8_Sled11_0",
        "l8_Sled12_0",
        "l8_Sled13_0",
        "l8_Sled14_0",
        "l8_Sled15_0",
      };
      string[] speakers = new string[] 
      { 
        "Pinguin",
      };
      // Neither mode checks Owner.Enabled; the cursor test is the only gate before collecting.
      if (GameMap.Instance.EasyMode)
      {
        if (GameMap.Instance.IsCursor("metla3.png"))
        {
          Owner.ObjectCollected();
          util.StepProgress();
          util.AddSmallNoteEasyMode("j4", "sled", objlist);
          if (util.IsAllItemsCollectedEasyMode(objlist, speakers))
          {
            // Only easy mode calls CollectRestObjects before the shared wrap-up steps.
            util.CollectRestObjects(objlist, true);
            GameMap.Instance.AddScreenMessage( "inv_remove:metla3.png" );
            util.StrikeoutNote("j1");
            util.RemoveNote("j3");
            util.RemoveNote("j4");
            util.AvatarHelp("speak_pinguin");
            util.ObjectShow("Question_Pinguin");
          }
        }else
        {
          util.Say("error_sled");
        }
        return;
      }
      // Normal mode uses the same cursor gate but finishes through IsAllItemsCollected with the
      // "Pinguin" speaker.
      if (GameMap.Instance.IsCursor("metla3.png"))
      {
        Owner.ObjectCollected();
        util.StepProgress();
        util.AddSmallNote("j4", "sled", objlist);
        if (util.IsAllItemsCollected(objlist, speakers))
        {
          GameMap.Instance.AddScreenMessage( "inv_remove:metla3.png" );
          util.StrikeoutNote("j1");
          util.RemoveNote("j3");
          util.RemoveNote("j4");
          util.AvatarHelp("speak_pinguin");
          util.ObjectShow("Question_Pinguin");
        }
      }else
      {
          util.Say("error_sled");
      }
    }
  }

  public class metla : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public metla( HOCollected ownerEntity )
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
      // Only Status 0 reacts, and this method does not change Status.
      if (Owner.Status == 0)
      {
        Owner.FlyToInvertory();
        util.StepProgress();
        GameMap.Instance.AddScreenMessage( "inv_add:metla3.png, 21, 633");

        // These fifteen names must match sled's objlist, since this list enables the pieces that
        // sled later collects and checks.
        string[] objlist = new string[] 
        { 
          "l8_Sled01_0",
          "l8_Sled02_0",
          "l8_Sled03_0",
          "l8_Sled04_0",
          "l8_Sled05_0",
          "l8_Sled06_0",
          "l8_Sled07_0",
          "l8_Sled08_0",
          "l8_Sled09_0",
          "l8_Sled10_0",
          "l8_Sled11_0",
          "l8_Sled12_0",
          "l8_Sled13_0",
          "l8_Sled14_0",
          "l8_Sled15_0",
        };
        util.EnableItemsToCollected(objlist);
        string[] speakers = new string[] 
        { 
          "l8_Metla_0",
        };
        // Note "j3" is given this entity's own name, "l8_Metla_0", in an array named speakers.
        util.AddSmallNote("j3", "metla", speakers);
        // Only the "j4" note switches style with EasyMode; "j3" always uses AddSmallNote.
        if (GameMap.Instance.EasyMode)
        {
          util.AddSmallNoteEasyMode("j4", "sled", objlist); 
        }else
          util.AddSmallNote("j4", "sled", objlist);
        util.AvatarHelp("remove_sled");
      }

    }
  }
}
