/*
 * Runs a two-step exchange with three objects, l10_Gerl_0, l10_Gerl-2_0 and l10_Gerl-3_0. At
 * status 0 a click plays the player's line, hides Question_girl, disables all three objects and
 * moves them to status 1. At status 1 a click disables them again and runs the NinjasPuzzle
 * console command. Any other status does nothing.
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
	public class geisha : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		public geisha( HOCollected ownerEntity ) : base( ownerEntity)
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
		        util.Say("girl1a_me");
		        util.ObjectHide("Question_girl");
		        util.ObjectDisable("l10_Gerl_0");
		        util.ObjectDisable("l10_Gerl-2_0");
		        util.ObjectDisable("l10_Gerl-3_0");
		        // Status is written by name to all three objects so they advance together.
		        util.ObjectSetStatus("l10_Gerl_0", 1);
		        util.ObjectSetStatus("l10_Gerl-2_0", 1);
		        util.ObjectSetStatus("l10_Gerl-3_0", 1);
		    }
		    else if (Owner.Status == 1)
		    {
		        util.ObjectDisable("l10_Gerl_0");
		        util.ObjectDisable("l10_Gerl-2_0");
		        util.ObjectDisable("l10_Gerl-3_0");
		        util.Exec("NinjasPuzzle");
		    }
		}
		
	}
}
