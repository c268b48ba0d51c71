/*
 * Handles clicks on its owner item in two stages. At Status 0 a click plays pogreb_3 and enables
 * l6d_Ventil_0. Once pogreb_ventil sets l6d_almaz03_0 to Status 1, a click collects the item,
 * enables l6d_almaz04_0 and records progress. When every name in util.pogrebAlmazNames counts as
 * collected, the shared closing steps run and enable l6_Sunduk-verh_0. PostCreated keeps
 * util.GlobalHelpIndex from sitting below this object's HelpIndex.
 */
using Engine.EntitySystem.LogicSystem;
using GameEntities;
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class pogreb_almaz03 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private HOCollected __ownerEntity;
		public pogreb_almaz03(HOCollected ownerEntity) : base(ownerEntity)
		{
			__ownerEntity = ownerEntity; // for correct Intellisense suggestions
			ownerEntity.Click +=
				delegate(Dynamic __entity)
				{
					// Events are ignored unless a LogicSystemManager instance exists.
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						Click();
					}
				};
			ownerEntity.PostCreated +=
				delegate(Engine.EntitySystem.Entity __entity, bool loaded)
				{
					if (Engine.EntitySystem.LogicSystemManager.Instance != null)
					{
						PostCreated(loaded);
					}
				};
		}

		public HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}
		public void Click()
		{
			if (Owner.Enabled)
			{
				if (Owner.Status == 0)
				{
					util.Say("pogreb_3");
					HOCollected ventil = util.GetObject("l6d_Ventil_0");
					if (ventil != null)
					{
						ventil.Enabled = true;
						// Puts l6d_Ventil_0 next in hint order: for example, a HelpIndex of 5 here
						// gives it 6.
						ventil.HelpIndex = Owner.HelpIndex + 1;
					}
				}
				else if (Owner.Status == 1)
				{
					Owner.ObjectCollected();
					util.ObjectEnable("l6d_almaz04_0");

					util.StepProgress();
					util.AddSmallNote("a11", "sapfir", util.pogrebAlmazNames);
					util.StepProgress();

					util.AvatarHelp("sapfir_pogreb");

					if (util.CollectedItemsCount(util.pogrebAlmazNames) == util.pogrebAlmazNames.Length)
					{
						util.RemoveNotes("a1");
						GameMap.Instance.AddScreenMessage("inv_add:Sapfir.png, 29, 642");
						util.Toggle("TogglePogreb", false);
						util.ObjectEnable("l6_Sunduk-verh_0");
						util.SetHelpIndex("l6_Sunduk-verh_0", util.GlobalHelpIndex = util.GlobalHelpIndex + 1);
						util.ObjectDisable("l6_Dragon02");
						util.AvatarHelp("sapfir_sunduk");
					}
					// Status 2 matches neither branch, so further clicks do nothing.
					Owner.Status = 2;
				}
			}
		}
		public void PostCreated(bool loaded)
		{
			if (Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World)
			{
				if (util.GlobalHelpIndex < Owner.HelpIndex)
				{
					util.GlobalHelpIndex = Owner.HelpIndex;
				}
			}
		}
    }
}
