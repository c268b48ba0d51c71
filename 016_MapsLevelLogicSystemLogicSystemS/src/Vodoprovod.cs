/*
 * Runs a chain of three click scripts that share items through the inventory cursor. On
 * vodoprovod's first click (Status 0) it speaks, hides "Question_Vodoprovod", disables itself,
 * sets Status to 1, adds the "i3" note for the five l8_Trubka pieces and plays a hint. Each
 * truba_segment click marks one of those pieces collected. When all five are collected, it adds
 * "tryba.png". At Status 1, clicking vodoprovod with the "tryba.png" cursor opens "TrubaPuzzle"
 * and sends "inv_reset"; any other cursor plays an error line. water follows the same pattern with
 * "ydochka.png" and "FishPuzzle".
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
  /// <summary>
  /// Collectible pipe piece whose Click follows the shared collect-then-check pattern in both
  /// difficulty modes.
  /// </summary>
  public class truba_segment : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public truba_segment( HOCollected ownerEntity )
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
        "l8_Trubka01_0",
        "l8_Trubka02_0",
        "l8_Trubka03_0",
        "l8_Trubka04_0",
        "l8_Trubka05_0",
      };
      string[] speakers = new string[] 
      { 
        "Vodoprovod",
      };
      if (GameMap.Instance.EasyMode)
      {
        Owner.ObjectCollected();
        util.StepProgress();
        util.AddSmallNoteEasyMode("i3", "truba", objlist);
        // Unlike scripts that pass an empty array, easy mode here also includes the "Vodoprovod"
        // speaker in the completion test.
        if (util.IsAllItemsCollectedEasyMode(objlist, speakers))
        {
          util.CollectRestObjects(objlist, true);
          GameMap.Instance.AddScreenMessage("inv_add:tryba.png, 36, 648");
          util.AvatarHelp("fix_vodoprovod");
        }
        return;
      }
      // Normal mode ignores clicks while the owner is disabled.
      if (Owner.Enabled == false) return;
      Owner.ObjectCollected();
      util.StepProgress();
      util.AddSmallNote("i3", "truba", objlist);
      if (util.IsAllItemsCollected(objlist, speakers))
      {
        GameMap.Instance.AddScreenMessage("inv_add:tryba.png, 36, 648");
        util.AvatarHelp("fix_vodoprovod");
      }
    }
  }

  public class vodoprovod : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public vodoprovod( HOCollected ownerEntity )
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
      // Status acts as a step counter on the owner: 0 for the first talk, 1 for waiting on the
      // assembled item, and any other value does nothing.
      if (Owner.Status == 0)
      {
        util.Say("vodoprovod1");
        Owner.Status = 1;

        util.ObjectHide("Question_Vodoprovod");
        Owner.Enabled = false;

        // Despite its name, this array holds the five pieces the player must collect, shown under
        // note "i3" in the note style that matches the mode.
        string[] speakers = new string[] 
        { 
          "l8_Trubka01_0",
          "l8_Trubka02_0",
          "l8_Trubka03_0",
          "l8_Trubka04_0",
          "l8_Trubka05_0",
        };
        if (GameMap.Instance.EasyMode)
        {
          util.AddSmallNoteEasyMode("i3", "truba", speakers);
        } else
          util.AddSmallNote("i3", "truba", speakers);
          
        util.AvatarHelp("find_truba");
      }else
        if (Owner.Status == 1)
        {
          // Only the matching cursor opens the puzzle, and Status stays 1 either way, so the
          // player can retry after the error line.
          if (GameMap.Instance.IsCursor("tryba.png"))
          {
            GameMap.Instance.ShowWindow( "TrubaPuzzle" );
            GameMap.Instance.AddScreenMessage( "inv_reset" );
          }else
          {
            util.Say("error_vodoprovod");
          }
        }
    }
  }

  public class water : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public water( HOCollected ownerEntity )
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
      // Only Status 0 reacts, and this method never changes Status, so each click with the right
      // cursor opens "FishPuzzle" again.
      if (Owner.Status == 0)
      {
        if (GameMap.Instance.IsCursor("ydochka.png"))
        {
          GameMap.Instance.ShowWindow("FishPuzzle");
          GameMap.Instance.AddScreenMessage("inv_reset");
        }else
        {
          util.Say("error_water");
        }
      }
    }
  }
}
