/*
 * Marks one of nine l8_Stranica pieces as collected on click and updates the "g4" note. When the
 * set is complete, it replaces the "slovarik.png" inventory item and plays the "give_slovarik"
 * hint. Easy mode collects without the Enabled check and finishes with CollectRestObjects. Normal
 * mode tests completion with the "Pinguin" speaker.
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
  public class stranica : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public stranica( HOCollected ownerEntity )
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
      string[] objlist = new string[] 
      { 
        "l8_Stranica-01_0",
        "l8_Stranica-02_0",
        "l8_Stranica-03_0",
        "l8_Stranica-04_0",
        "l8_Stranica-05_0",
        "l8_Stranica-06_0",
        "l8_Stranica-07_0",
        "l8_Stranica-08_0",
        "l8_Stranica-09_0",                                                                                                                                                                               
      };
      string[] speakers = new string[] 
      { 
        "Pinguin",
      };
      if (GameMap.Instance.EasyMode)
      {
        Owner.ObjectCollected();
        util.StepProgress();
        util.AddSmallNoteEasyMode("g4", "stranica", objlist);
        // Easy mode also passes the "Pinguin" speaker to the completion test.
        if (util.IsAllItemsCollectedEasyMode(objlist, speakers))
        {
          util.CollectRestObjects(objlist, true);
          // The remove comes first so that the add that follows re-adds "slovarik.png" with the
          // new arguments, rather than stacking onto the existing entry.
          GameMap.Instance.AddScreenMessage( "inv_remove:slovarik.png" );
          GameMap.Instance.AddScreenMessage( "inv_add:slovarik.png, 52, 640" );
          util.AvatarHelp("give_slovarik");
        }
        return;
      }
      // Normal mode leaves a disabled owner's state untouched.
      if (Owner.Enabled == false) return;
      Owner.ObjectCollected();
      util.StepProgress();
      util.AddSmallNote("g4", "stranica", objlist);
      if (util.IsAllItemsCollected(objlist, speakers))
      {
        // Same remove-then-add order as the easy branch, without collecting the remaining pieces.
        GameMap.Instance.AddScreenMessage( "inv_remove:slovarik.png" );
        GameMap.Instance.AddScreenMessage( "inv_add:slovarik.png, 52, 640" );
        util.AvatarHelp("give_slovarik");
      }
    }
  }
}
