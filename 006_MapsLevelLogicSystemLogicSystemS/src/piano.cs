/*
 * A click picks up the piano with no Enabled or Status check. It flies to the inventory, advances
 * progress, adds piano.png and strikes out note f4. piano.png is one of the three cursors the
 * portal accepts at Status 1 to 3, and it opens PianoPuzzle.
 */
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
    public class piano : Engine.EntitySystem.LogicSystem.LogicEntityObject
    {
        private GameEntities.HOCollected __ownerEntity;
        public piano(GameEntities.HOCollected ownerEntity)
            : base(ownerEntity)
        {
            __ownerEntity = ownerEntity;
            ownerEntity.Click += new HOCollected.ClickDelegate(delegate(GameEntities.Dynamic __entity)
            {
                if (Engine.EntitySystem.LogicSystemManager.Instance != null)
                {
                    Click();
                }
            });
        }

        public GameEntities.HOCollected Owner
        {
            get
            {
                return __ownerEntity;
            }
        }

        public void Click()
        {
            Owner.FlyToInvertory();
            util.StepProgress();
            GameEntities.GameMap.Instance.AddScreenMessage(@"inv_add:piano.png, 33, 694");
            util.StrikeoutNote(@"f4");
        }
    }
}
