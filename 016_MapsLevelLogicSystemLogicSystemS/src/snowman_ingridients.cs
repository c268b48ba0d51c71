/*
 * Marks one of the eight pieces in objlist as collected on click and removes that piece's picture
 * through a screen message. When the set is complete, it adds "snegovik.png" and plays the
 * "made_snowman" hint. Unlike the other collectible scripts, it has no EasyMode branch, so both
 * modes use the Enabled check and the IsAllItemsCollected test.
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
  public class snowman_ingridients : LogicEntityObject
  {
    HOCollected __ownerEntity;

    public snowman_ingridients( HOCollected ownerEntity )
      : base( ownerEntity )
    {
      __ownerEntity = ownerEntity;
      // Click is forwarded only while LogicSystemManager.Instance is non-null.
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
          "l8_Golova_0",
          "l8_Telo1_0",
          "l8_Telo2_0",
          "l8_Morkovka01_0",
          "l8_Ryka-1_0",
          "l8_Ryka-2_0",
          "l8_Sharfik_0",
          "l8_Shlapa_0",                                                                   
        };
        string[] speakers = new string[] 
        { 
          "",
        };
        // A disabled owner returns before any collection, progress or picture removal.
        if (Owner.Enabled == false) return;
        Owner.ObjectCollected();
        util.StepProgress();
        // The picture to remove is named by each piece's own TextUserData, so every piece removes
        // a different picture.
        GameMap.Instance.AddScreenMessage("pic_remove:" + Owner.TextUserData);
        if (util.IsAllItemsCollected(objlist, speakers))
        {
          GameMap.Instance.AddScreenMessage("inv_add:snegovik.png, 12, 629,snegovik");
          util.AvatarHelp("made_snowman");
        }
    }
  }
}
