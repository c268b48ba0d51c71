/*
 * Logic wrapper for a CutSceneManager that only stores the owner and returns it through Owner. It
 * subscribes to no events.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MathEx;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class cutSceneMan : LogicEntityObject
	{
		CutSceneManager __ownerEntity;
		
		public cutSceneMan( CutSceneManager ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
		}
		
		public CutSceneManager Owner
		{
			get { return __ownerEntity; }
		}

	}
}
