/*
 * Marks one of the twelve pieces in objlist as collected when its owner is clicked, and on
 * completion gives "zont.png" with an avatar hint. The constructor subscribes to the owner's Click
 * event, so each click runs Click, which branches on GameMap.Instance.EasyMode. The easy branch
 * tracks the two l8_Zont pieces and the ten l8_Snejinka pieces as separate groups. When both
 * groups are complete it enables "Snegovik" and calls CollectRestObjects. The normal branch tests
 * the whole objlist together with the "Snegovik" speaker.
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
  public class snowflake : LogicEntityObject
  {
    /// <summary>
    /// Typed reference to the owner, kept so the Owner property can return it as HOCollected
    /// instead of the base type.
    /// </summary>
    HOCollected __ownerEntity;

    public snowflake( HOCollected ownerEntity )
      : base( ownerEntity )
    {
      __ownerEntity = ownerEntity;
      // The handler ignores its argument and forwards to Click only while
      // LogicSystemManager.Instance is non-null.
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
        "l8_Zont-1_0",
        "l8_Zont-2_0",
        "l8_Snejinka01_0",
        "l8_Snejinka02_0",
        "l8_Snejinka03_0",
        "l8_Snejinka04_0",
        "l8_Snejinka05_0",
        "l8_Snejinka06_0",
        "l8_Snejinka07_0",
        "l8_Snejinka08_0",
        "l8_Snejinka09_0",
        "l8_Snejinka10_0",
      };
      string[] speakers = new string[] 
      { 
        "Snegovik",
      };
      string[] objZont = new string[] 
      { 
        "l8_Zont-1_0",
        "l8_Zont-2_0",
      };
      string[] objSnowflake = new string[] 
      { 
        "l8_Snejinka01_0",
        "l8_Snejinka02_0",
        "l8_Snejinka03_0",
        "l8_Snejinka04_0",
        "l8_Snejinka05_0",
        "l8_Snejinka06_0",
        "l8_Snejinka07_0",
        "l8_Snejinka08_0",
        "l8_Snejinka09_0",
        "l8_Snejinka10_0"
      };
      string[] noSpeakers = new string[0];
      // Easy mode collects without the Owner.Enabled check that the normal path makes below.
      if (GameMap.Instance.EasyMode)
      {
        Owner.ObjectCollected();
        util.StepProgress();
        util.AddSmallNoteEasyMode("k3", "zont", objZont);
        util.AddSmallNoteEasyMode("k4", "snowflake", objSnowflake);
        bool a1 = util.IsAllItemsCollectedEasyMode(objZont, noSpeakers);
        bool a2 = util.IsAllItemsCollectedEasyMode(objSnowflake, noSpeakers);

        // Both group flags must be true, and each was computed with the empty noSpeakers array
        // rather than the "Snegovik" speaker.
        if (a1 && a2)
        {
          util.ObjectEnable("Snegovik");
          util.CollectRestObjects(objlist, true);
          GameMap.Instance.AddScreenMessage("inv_add:zont.png, 25, 634");
          util.AvatarHelp("give_zont");
        }
        return;
      }
      // In normal mode a disabled owner returns here before any collection, progress or note
      // change.
      if (Owner.Enabled == false) return;
      Owner.ObjectCollected();
      util.StepProgress();
      util.AddSmallNote("k3", "zont", objZont);
      util.AddSmallNote("k4", "snowflake", objSnowflake);
      if (util.IsAllItemsCollected(objlist, speakers))
      {
        GameMap.Instance.AddScreenMessage("inv_add:zont.png, 25, 634");
        util.AvatarHelp("give_zont");
      }
    }
  }
}
