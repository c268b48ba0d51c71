/*
 * Ties a logic object to a clickable HOCollected entity and runs Click when that entity is
 * clicked. Each click marks the owner collected, steps progress and updates the small note "s3"
 * for the eight names in books. Once the group counts as complete against the "Medved" list, the
 * code posts the l8books.png inventory-add message, strikes note "s1", removes "s3" and plays
 * avatar help "give_books". Easy mode also passes the group to CollectRestObjects.
 */
#region Using directives

using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

#endregion

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
   public class book : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public book( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

           // The handler calls Click only while LogicSystemManager.Instance is non-null, so a
           // click that arrives without a logic system is ignored.
           ownerEntity.Click += delegate (Dynamic __entity) 
           {
               if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) 
                   Click(); 
           };
		}

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
           string[] books = 
           { 
               "l8_book01_0",
               "l8_book02_0",
               "l8_book03_0",
               "l8_book04_0",
               "l8_book05_0",
               "l8_book06_0",
               "l8_book07_0",
               "l8_book08_0"
           };

           string[] medved = 
           { 
               "Medved"
           };

            // Easy mode handles the click even when the owner is disabled; in normal mode a
            // disabled owner makes the click do nothing.
            if (GameMap.Instance.EasyMode)
            {
                Owner.ObjectCollected();

                util.StepProgress();
                util.AddSmallNoteEasyMode("s3", "book", books);

                if (util.IsAllItemsCollectedEasyMode(books, medved))
                {
                    // Only the easy-mode branch passes the whole group to CollectRestObjects with
                    // true, and it does so before the completion messages.
                    util.CollectRestObjects(books, true);
                    GameMap.Instance.AddScreenMessage("inv_add:l8books.png, 47, 639");
                    util.StrikeoutNote("s1");
                    util.RemoveNote("s3");
                    util.AvatarHelp("give_books");
                }
            }
            else if (Owner.Enabled)
            {
                Owner.ObjectCollected();

                util.StepProgress();
                util.AddSmallNote("s3", "book", books);

                if (util.IsAllItemsCollected(books, medved))
                {
                    GameMap.Instance.AddScreenMessage("inv_add:l8books.png, 47, 639");
                    util.StrikeoutNote("s1");
                    util.RemoveNote("s3");
                    util.AvatarHelp("give_books");
                }
            }
       }
   }
}
