/*
 * Marks one of twelve l8_Sosylka pieces as collected on click and updates the "m3" note. When the
 * set is complete, it adds "sosylki.png" and plays the "give_sosulki" hint. Easy mode collects
 * without the Enabled check and calls CollectRestObjects on completion. Normal mode checks the
 * list with the "Snegovik" speaker. The snegovik script consumes "sosylki.png" at Status 5.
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
  public class sosulka : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public sosulka( HOCollected ownerEntity )
      : base( ownerEntity )
    {
      __ownerEntity = ownerEntity;
      // The handler runs Click only while LogicSystemManager.Instance is non-null.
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
        "l8_Sosylka01_0",
        "l8_Sosylka02_0",
        "l8_Sosylka03_0",
        "l8_Sosylka04_0",
        "l8_Sosylka05_0",
        "l8_Sosylka06_0",
        "l8_Sosylka07_0",
        "l8_Sosylka08_0",
        "l8_Sosylka09_0",
        "l8_Sosylka10_0",
        "l8_Sosylka11_0",
        "l8_Sosylka12_0"
      };
      string[] speakers = new string[] 
      { 
        "Snegovik",
      };
      if (GameMap.Instance.EasyMode)
      {
        Owner.ObjectCollected();
        util.StepProgress();
        util.AddSmallNoteEasyMode("m3", "sosulka", objlist);
        // Easy mode's completion test also includes the "Snegovik" speaker rather than an empty
        // array.
        if (util.IsAllItemsCollectedEasyMode(objlist, speakers))
        {
          util.CollectRestObjects(objlist, true);
          GameMap.Instance.AddScreenMessage("inv_add:sosylki.png, 43, 629");
          util.AvatarHelp("give_sosulki");
        }
        return;
      }
      // In normal mode a disabled owner ignores the click.
      if (Owner.Enabled == false) return;
      Owner.ObjectCollected();
      util.StepProgress();
      util.AddSmallNote("m3", "sosulka", objlist);
      if (util.IsAllItemsCollected(objlist, speakers))
      {
        GameMap.Instance.AddScreenMessage("inv_add:sosylki.png, 43, 629");
        util.AvatarHelp("give_sosulki");
      }
    }
  }
}
