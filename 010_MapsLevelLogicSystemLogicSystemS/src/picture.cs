using Engine;
using Engine.EntitySystem.LogicSystem;
using GameEntities;
using Engine.EntitySystem;


namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class picture : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public picture(HOCollected ownerEntity)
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
			// Status is never changed here, so it is Enabled = false that stops this dialogue
			// repeating.
			if (Owner.Status == 0)
			{
				util.SayNPC("picture", "pic1a");
				util.ObjectHide("Question_Pic");
				Owner.Enabled = false;
				}
		}
		#endregion
	}
}
