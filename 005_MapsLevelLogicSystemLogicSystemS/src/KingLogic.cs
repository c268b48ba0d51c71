/*
 * Reacts to clicks on the king object: a click at status 0 opens the king1a_me dialog, sets status
 * 1, hides the Question_King marker and disables the king. Any status other than 0 makes later
 * clicks do nothing.
 */
namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	using Engine;
	using Engine.EntitySystem;
	using Engine.EntitySystem.LogicSystem;
	using Engine.MapSystem;
	using Engine.MathEx;
	using Engine.Renderer;
	using GameEntities;
	
	public class KingLogic : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public KingLogic( HOCollected ownerEntity ) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate(Dynamic __entity) { if (LogicSystemManager.Instance != null) Click();};
		}

		public new GameEntities.HOCollected Owner { get { return __ownerEntity; } }

		public void Click()
		{
			if (Owner.Status == 0)
			{
				GameUtil.Say("king1a_me");
				Owner.Status = 1;
				GameUtil.ObjectHide("Question_King");
				Owner.Enabled = false;
			}
		}
	}
}
