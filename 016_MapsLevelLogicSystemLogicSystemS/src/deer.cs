/*
 * Opens the window "OleniPuzzle" whenever the owning HOCollected entity is clicked while
 * LogicSystemManager.Instance is set; no status or enabled check is made, so every such click
 * opens it again.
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
   public class deer : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public deer( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

           ownerEntity.Click += delegate (Dynamic __entity) 
           {
               if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) Click(); 
           };
		}

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
           GameMap.Instance.ShowWindow("OleniPuzzle");
       }
   }
}
