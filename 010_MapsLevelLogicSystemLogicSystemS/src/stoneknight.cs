/*
 * Runs a four-step dialogue with the stone knight. Each click plays the line for the current
 * Status, hides "Question_StoneKnight", raises Status by one and disables the owner. Click never
 * tests Enabled. Once Status reaches 4, or holds any value outside 0 to 3, no branch matches and
 * clicks change nothing.
 */
using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;


namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class stoneknight : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public stoneknight(HOCollected ownerEntity)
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

			if (Owner.Status == 0)
			{
				// Steps 0 and 3 pass a leading first argument to Say ("Suspicion", "Cry"), while
				// steps 1 and 2 use the one-argument form.
				util.Say("Suspicion", "stoneknight1a_me");
				Owner.Status = 1;
				util.ObjectHide("Question_StoneKnight");
				Owner.Enabled = false;
			}
			else
				if (Owner.Status == 1)
				{
					util.Say("stoneknight2a_me");
					util.ObjectHide("Question_StoneKnight");
					Owner.Status = 2;
					Owner.Enabled = false;
				}
				else
					if (Owner.Status == 2)
					{
						util.Say("stoneknight3a_me");
						util.ObjectHide("Question_StoneKnight");
						Owner.Status = 3;
						Owner.Enabled = false;

					}
					else
						if (Owner.Status == 3)
						{
							// The final step; it leaves Status at 4, which no branch handles.
							util.Say("Cry","stoneknight4a_me");
							util.ObjectHide("Question_StoneKnight");
							Owner.Status = 4;
							Owner.Enabled = false;
						}
		}
		#endregion
	}
}
