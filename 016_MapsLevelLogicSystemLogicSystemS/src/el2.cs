/*
 * Runs util.Exec with "ElPuzzle El-2.gui" on every click of the owning HOCollected entity, but
 * only while LogicSystemManager.Instance is non-null; nothing else is checked, so repeated clicks
 * repeat the call.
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
   public class el2 : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public el2( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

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
           util.Exec("ElPuzzle El-2.gui");
       }
   }
}
