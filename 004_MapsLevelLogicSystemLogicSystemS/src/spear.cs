/*
 * Collects l10_Spear_0, one of the two parts listed alongside l10_verevka_0. A click on an enabled
 * owner marks it collected, advances progress and strikes out note b7. When IsAllItemsCollected
 * finds both parts collected, it also enables and shows l10_Katapulta_0. The l10spear.png icon
 * then goes to the inventory, notes b7 and b9 are removed and the next avatar hint is set.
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
	public class spear : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public spear( HOCollected ownerEntity ) : base( ownerEntity)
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
		    string[] objList = new string[] { "l10_Spear_0", "l10_verevka_0" };
            string[] subjList = new string[] { "l10_Katapulta_0" };
		    if (Owner.Enabled)
		    {
		        Owner.ObjectCollected();
		        util.StepProgress();
                util.StrikeoutNote("b7");
		        if (util.IsAllItemsCollected(objList, subjList))
		        {
		            GameMap.Instance.AddScreenMessage("inv_add:l10spear.png, 21, 641");
                    util.RemoveNotes("b7");
                    util.RemoveNotes("b9"); 
		            util.AvatarHelp("use_katapulta");
		        }
		    }
		}
		
	}
}
