/*
 * Reacts when a map object enters the owning region: a collected item whose lowercased name starts
 * with "shesterenka" and does not contain "brocken" turns off the Krane crane's magnet if it is
 * on, then goes back to its stored positions.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class Region_Shesterenka : LogicEntityObject
    {
        Region __ownerEntity;

        public Region_Shesterenka( Region ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            // The handler forwards only while a LogicSystemManager instance exists, so an entry
            // with no logic system running is ignored.
            ownerEntity.ObjectIn += delegate( Entity __entity, MapObject obj )
            {
                if( LogicSystemManager.Instance != null )
                    ObjectIn( obj );
            };
        }

        public Region Owner
        {
            get { return __ownerEntity; }
        }

        public void ObjectIn( MapObject obj )
        {
            HOCollected collected = obj as HOCollected;
            if( collected != null )
            {
                string name = collected.Name.ToLower();
                // Lowercasing first makes both tests ignore case, so "Shesterenka_2" matches.
                if( name.StartsWith( "shesterenka" ) && !name.Contains( "brocken" ) )
                {
                    HOCrane krane = Entities.Instance.GetByName( "Krane" ) as HOCrane;
                    if( krane != null )
                    {
                        if( krane.IsMagneting )
                            krane.ToggleMagnit();
                    }

                    collected.RestorePositions();
                }
            }
        }

    }
}
