/*
 * Marks one of eleven repair parts as collected on click: five l8_Gaika, three l8_Pryjinka and
 * three l8_Shyryp items, with notes "l3", "l4" and "l5". In easy mode each group is tested on its
 * own with no speakers. When all three groups are complete, the rest are collected,
 * "l8_Holodilnik_full_0" is enabled, "pryjina2.png" is added and the "fix_holodilnik" hint plays.
 * Normal mode instead tests the full objlist with "l8_Holodilnik_full_0" as the speaker.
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
  public class holodilnik_ingridients : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public holodilnik_ingridients( HOCollected ownerEntity )
      : base( ownerEntity )
    {
      __ownerEntity = ownerEntity;
      // The delegate's entity argument is unused; the guard on LogicSystemManager.Instance decides
      // whether Click runs.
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
      // The eleven entries here must stay the exact union of objGaika, objPrujinka and objShurup
      // (5 + 3 + 3), so both modes agree on what completes the set.
      string[] objlist = new string[] 
      { 
        "l8_Gaika01_0",
        "l8_Gaika02_0",
        "l8_Gaika03_0",
        "l8_Gaika04_0",
        "l8_Gaika05_0",
        "l8_Pryjinka01_0",
        "l8_Pryjinka02_0",
        "l8_Pryjinka03_0",
        "l8_Shyryp01_0",
        "l8_Shyryp02_0",
        "l8_Shyryp03_0",
      };
      string[] speakers = new string[] 
      { 
        "l8_Holodilnik_full_0",
      };
      string[] objGaika = new string[] 
      { 
        "l8_Gaika01_0",
        "l8_Gaika02_0",
        "l8_Gaika03_0",
        "l8_Gaika04_0",
        "l8_Gaika05_0",        
      };
      string[] objPrujinka = new string[] 
      { 
        "l8_Pryjinka01_0",
        "l8_Pryjinka02_0",
        "l8_Pryjinka03_0",
      };
      string[] objShurup = new string[] 
      { 
        "l8_Shyryp01_0",
        "l8_Shyryp02_0",
        "l8_Shyryp03_0",
      };
      string[] noSpeakers = new string[0];
      // Easy mode collects even when the owner is disabled.
      if (GameMap.Instance.EasyMode)
      {
        Owner.ObjectCollected();
        util.StepProgress();
        util.AddSmallNoteEasyMode("l3", "gaika", objGaika);
        util.AddSmallNoteEasyMode("l4", "prujinka", objPrujinka);
        util.AddSmallNoteEasyMode("l5", "shurup", objShurup);
        bool a1 = util.IsAllItemsCollectedEasyMode(objGaika, noSpeakers);
        bool a2 = util.IsAllItemsCollectedEasyMode(objPrujinka, noSpeakers);
        bool a3 = util.IsAllItemsCollectedEasyMode(objShurup, noSpeakers);

        // The set counts as finished only when every group flag is true.
        if (a1 && a2 && a3)
        {
          util.CollectRestObjects(objlist, true);
          util.ObjectEnable("l8_Holodilnik_full_0");
          GameMap.Instance.AddScreenMessage("inv_add:pryjina2.png, 37, 638");
          util.AvatarHelp("fix_holodilnik");
        }
        return;
      }
      // Normal mode: a disabled owner leaves collection, progress and notes untouched.
      if (Owner.Enabled == false) return;
      Owner.ObjectCollected();
      util.StepProgress();
      util.AddSmallNote("l3", "gaika", objGaika);
      util.AddSmallNote("l4", "prujinka", objPrujinka);
      util.AddSmallNote("l5", "shurup", objShurup);
      if (util.IsAllItemsCollected(objlist, speakers))
      {
        GameMap.Instance.AddScreenMessage("inv_add:pryjina2.png, 37, 638");
        util.AvatarHelp("fix_holodilnik");
      }
    }
  }
}
