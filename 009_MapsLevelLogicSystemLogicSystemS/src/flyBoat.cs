using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.UISystem;
using Engine.SoundSystem;
using GameCommon;
using GameEntities;
using Maps_Level__LogicSystem_LogicSystemScripts;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class flyBoat : LogicEntityObject
    {
    
        HOCollected __ownerEntity;

        public flyBoat(HOCollected ownerEntity)
            : base( ownerEntity)
        {
            __ownerEntity = ownerEntity;

		ownerEntity.Click += delegate( Dynamic __entity )
		{
			if( LogicSystemManager.Instance != null )
				Click( );
		};

        }

		public HOCollected Owner{ get{ return __ownerEntity; } }

		
		/// <summary>
		/// Each click moves Status one step, 0 through 5, and shows or strikes notes for that step.
		/// Status 5 removes the notes and resets to 0, so the sequence loops.
		/// </summary>
		public void Click( )
		{
		  if (Owner.Status == 0)
		  {
		    GameMap.Instance.AddNote("1","test", util.BigSize, util.Black);
 		    GameMap.Instance.AddNote("2","-                                   -", util.SmallSize, util.Black);
 		    GameMap.Instance.StrikeoutNote("2");
 		    Owner.Status += 1;
 		    return;
 		  }
 		  if (Owner.Status == 1)
 		  {
 		    GameMap.Instance.AddNote("20","3 кусочка пирога!\n", util.MiddleSize, util.Blue);
 		    Owner.Status += 1;
 		    return;
 		  }
 		  if (Owner.Status == 2)
 		  {
 		    GameMap.Instance.AddNote("21", "\n", util.SmallSize, util.Brown);
 		    GameMap.Instance.AddNote("22", "1) Найти рецепт булочек", util.SmallSize, util.Brown);
 		    GameMap.Instance.AddNote("23", "2) Найти ингридиенты", util.SmallSize, util.Brown);
			GameMap.Instance.AddNote("25", "3) Испечь булочки", util.SmallSize, util.Brown);
 		   GameMap.Instance.AddNote("26", "\n", util.SmallSize, util.Brown);
			Owner.Status += 1;
 		    return;
 		  }
 		  if (Owner.Status == 3)
 		  {
 		    GameMap.Instance.StrikeoutNote("22");
 		    Owner.Status += 1;
 		    return;		    
 		  } 
		  if (Owner.Status == 4)
		  {
 		    GameMap.Instance.AddNote("30","30test22 dfgsdfg sdfgsdfg gsdfg", util.MiddleSize, new ColorValue(1.0f,1.0f,1.0f));
 		    GameMap.Instance.StrikeoutNote("20");
		    Owner.Status += 1;
 		    return;		  
		  }
		  if (Owner.Status == 5)
		  {
 		    GameMap.Instance.RemoveNote("3");
 		    GameMap.Instance.RemoveNote("20");
 		    GameMap.Instance.RemoveNote("30");
 		    GameMap.Instance.RemoveNote("50");
  		    Owner.Status = 0;
		  }
		}
    }
}
