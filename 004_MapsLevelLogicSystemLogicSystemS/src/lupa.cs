/*
 * While the owner's status is 0, a click sends the owner to the inventory, advances progress and
 * posts the lupa.png inventory message. It then strikes out and removes note a3 and sets the next
 * avatar hint. The status is not changed here, and other statuses do nothing.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.MapSystem;
using GameCommon;
using GameEntities;
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class lupa : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public lupa( HOCollected ownerEntity ) : base( ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if (LogicSystemManager.Instance != null)
					this.Click();
			};
		}
		
		public HOCollected Owner
		{
		    get { return __ownerEntity; }
		}
		
		
		
		
		public void Click()
		{
		    if (Owner.Status == 0)
		    {
		        Owner.FlyToInvertory();
		        util.StepProgress();
		        GameMap.Instance.AddScreenMessage("inv_add:lupa.png, 22, 613,lupa");
		        util.StrikeoutNote("a3");
		        util.RemoveNote("a3");
		        util.AvatarHelp("find_evidence");
		    }
		}
		
	}
}
