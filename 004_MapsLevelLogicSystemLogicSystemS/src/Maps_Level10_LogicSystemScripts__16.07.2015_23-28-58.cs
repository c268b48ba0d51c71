/*
 * Runs the "KolodetsPuzzle" command whenever the owner is clicked, provided a logic system manager
 * exists.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	//LogicClassDescription for class 'vodopad'
	public class vodopad : LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public vodopad( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}
		
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		
		public void Click()
		{
			// Unlike the other click handlers, this one checks neither Enabled nor Status, so
			// every click repeats the command.
			util.Exec("KolodetsPuzzle");
		}
	}
}
