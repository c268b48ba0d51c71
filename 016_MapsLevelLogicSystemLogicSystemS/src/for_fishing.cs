/*
 * Marks one of nine fishing pieces as collected on click: one l8_Ydochka, one l8_Vedro and seven
 * l8_Chervak items. Each group has its own note: "h3", "h4" and "h5". In easy mode each group's
 * completion is tested separately. When all three groups are complete, the remaining pieces are
 * collected, "l8_Water_0" is enabled, "ydochka.png" is added and a hint plays. Normal mode tests
 * the whole objlist with "l8_Water_0" as speaker. The added "ydochka.png" is the cursor name the
 * water script checks before it opens "FishPuzzle".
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
  public class for_fishing : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public for_fishing( HOCollected ownerEntity )
      : base( ownerEntity )
    {
      __ownerEntity = ownerEntity;
      // Click runs only while LogicSystemManager.Instance is non-null.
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
      // objlist must equal the union of the three group arrays below (1 + 1 + 7 = 9 names),
      // because the two modes test completion on different lists.
      string[] objlist = new string[] 
      { 
        "l8_Ydochka_0",
        "l8_Vedro_0",
        "l8_Chervak01_0",
        "l8_Chervak02_0",
        "l8_Chervak03_0",
        "l8_Chervak04_0",
        "l8_Chervak05_0",
        "l8_Chervak06_0",
        "l8_Chervak07_0",                                                                                                                                                       
      };
      string[] speakers = new string[] 
      { 
        "l8_Water_0",
      };
      string[] objYdochka = new string[] 
      { 
        "l8_Ydochka_0",
      };
      string[] objVedro = new string[] 
      { 
        "l8_Vedro_0",
      };
      string[] objChervak = new string[] 
      { 
        "l8_Chervak01_0",
        "l8_Chervak02_0",
        "l8_Chervak03_0",
        "l8_Chervak04_0",
        "l8_Chervak05_0",
        "l8_Chervak06_0",
        "l8_Chervak07_0",
      };
      string[] noSpeakers = new string[0];
      // Easy mode skips the Owner.Enabled check.
      if (GameMap.Instance.EasyMode)
      {
        Owner.ObjectCollected();
        util.StepProgress();
        util.AddSmallNoteEasyMode("h3", "udochka", objYdochka);
        util.AddSmallNoteEasyMode("h4", "vedro", objVedro);
        util.AddSmallNoteEasyMode("h5", "chervak", objChervak);
        bool a1 = util.IsAllItemsCollectedEasyMode(objYdochka, noSpeakers);
        bool a2 = util.IsAllItemsCollectedEasyMode(objVedro, noSpeakers);
        bool a3 = util.IsAllItemsCollectedEasyMode(objChervak, noSpeakers);

        // All three flags must be true; a click that completes only one group just updates the
        // notes.
        if (a1 && a2 && a3)
        {
          util.CollectRestObjects(objlist, true);
          util.ObjectEnable("l8_Water_0");
          GameMap.Instance.AddScreenMessage("inv_add:ydochka.png, 30, 630");
          util.AvatarHelp("use_fishing");
        }
        return;
      }
      // Normal mode returns early for a disabled owner, before any state changes.
      if (Owner.Enabled == false) return;
      Owner.ObjectCollected();
      util.StepProgress();
      util.AddSmallNote("h3", "udochka", objYdochka);
      util.AddSmallNote("h4", "vedro", objVedro);
      util.AddSmallNote("h5", "chervak", objChervak);
      if (util.IsAllItemsCollected(objlist, speakers))
      {
        GameMap.Instance.AddScreenMessage("inv_add:ydochka.png, 30, 630");
        util.AvatarHelp("use_fishing");
      }
    }
  }
}
