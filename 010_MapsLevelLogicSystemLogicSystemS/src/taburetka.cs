using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class taburetka : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public taburetka(HOCollected ownerEntity)
			: base(ownerEntity)
		{

			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				//LogicSystemManager.Instance == null when game turned off
				if (LogicSystemManager.Instance == null)
					return;

				Click();
			};
		}


		public void Click()
		{
			// Status 1 and disabling make this a one-time remark.
			if (Owner.Status == 0)
			{
				util.Say("Crazy", "stool1a_me");
				Owner.Status = 1;
				util.ObjectHide("Question_Taburetka");
				Owner.Enabled = false;
			}
	}
		#endregion
	}
}
