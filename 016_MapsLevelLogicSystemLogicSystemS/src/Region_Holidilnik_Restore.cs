/*
 * Watches a map region: when an object whose lowercased name contains "holodilnik" enters and is
 * an HOCollected, calls its RestorePositions.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class Region_Holidilnik_Restore : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private Engine.MapSystem.Region __ownerEntity;

		public Region_Holidilnik_Restore( Engine.MapSystem.Region ownerEntity ) : base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			// Entry events are forwarded only while LogicSystemManager.Instance exists, so nothing
			// runs without the logic system.
			ownerEntity.ObjectIn += delegate( Engine.EntitySystem.Entity __entity, Engine.MapSystem.MapObject obj ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) ObjectIn(obj); };
		}
		public Engine.MapSystem.Region Owner
		{
			get { return __ownerEntity; }
		}

		public void ObjectIn( Engine.MapSystem.MapObject obj )
		{
			if ( obj != null && obj.Name.ToLower().Contains( "holodilnik" ) )
			{
				GameEntities.HOCollected h = obj as GameEntities.HOCollected;
				if ( h != null )
				{
					h.RestorePositions();
				}
			}
		}
	}
}
