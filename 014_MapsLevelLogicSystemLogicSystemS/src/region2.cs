/*
 * Marks HOCollected objects as Collected while they are inside the owner region. ObjectIn sets the
 * flag and ObjectOut clears it. Any other map object is ignored. pirat7 reads this flag at the end
 * of its flight to decide whether the throw succeeded.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	using Engine;
	using Engine.EntitySystem;
	using Engine.Renderer;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.FileSystem;
	using GameEntities;

	public class region2 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//auto generated code
		Engine.MapSystem.Region __ownerEntity;
		public region2( Engine.MapSystem.Region ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			// Both events are forwarded only while a LogicSystemManager instance exists.
			ownerEntity.ObjectIn += delegate( Engine.EntitySystem.Entity __entity, Engine.MapSystem.MapObject obj )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					ObjectIn( obj );
			};
			ownerEntity.ObjectOut += delegate( Engine.EntitySystem.Entity __entity, Engine.MapSystem.MapObject obj )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					ObjectOut( obj );
			};
		}

		public Engine.MapSystem.Region Owner
		{
			get { return __ownerEntity; }
		}
		//auto generated code

		public void ObjectIn(MapObject obj)
		{
			// Objects that are not HOCollected produce null here and are skipped.
			var dynamic = obj as HOCollected;
			if (dynamic != null)
			{
				dynamic.Collected = true;
			}
		}

		public void ObjectOut(MapObject obj)
		{
			var dynamic = obj as HOCollected;
			if (dynamic != null)
			{
				// Leaving the region clears the flag, so an object that bounces back out counts as
				// not collected.
				dynamic.Collected = false;
			}
		}
	}
}
