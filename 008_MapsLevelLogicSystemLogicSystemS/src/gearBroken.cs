/*
 * Clicking this object gives the same result as the gear script: the small dialog opens with the
 * gearbroken name line and the translated gear_too_heavy message, while a LogicSystemManager
 * instance exists.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class gearBroken : LogicEntityObject
    {
        HOCollected __ownerEntity;

        public gearBroken( HOCollected ownerEntity )
            : base( ownerEntity )
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Click += delegate( Dynamic __entity )
            {
                if( LogicSystemManager.Instance != null )
                    Click();
            };
        }

        public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        public void Click()
        {
            GameMap.Instance.ShowWindow( "DialogSmall" );
            GameMap.Instance.AddScreenMessage( "Name:gearbroken" );
            // The message is translated when the click happens, so it uses whatever language
            // LanguageManager has at that moment.
            GameMap.Instance.AddScreenMessage( "Message:" + LanguageManager.Instance.Translate( "Level1Messages", "gear_too_heavy" ) );
        }
    }
}
