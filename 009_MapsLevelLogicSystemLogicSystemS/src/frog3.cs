/*
 * A click on an owner that is enabled and uncollected collects it. It then sets Frog00 to status
 * 6, enables Frog00, advances progress, plays helper and speech lines and shows Question_1.
 * Finally it clears the "1frogs3" note group: the note is struck out and four notes are removed.
 */
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.EditorInternal;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic of <see cref="GameEntities.HOCollected"/> entity type.
	/// </summary>
	public class frog3 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public frog3( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity ) { if( LogicSystemManager.Instance != null ) { Click(); } }; 
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		//Designer method
       public void Click()
{
if (Owner.Enabled && !Owner.Collected)
{
Owner.ObjectCollected();

// Frog00 receives its status before it is enabled; frogs2 gives the same object status 4.
util.ObjectSetStatus("Frog00", 6);
util.ObjectEnable("Frog00");
util.StepProgress();
util.AvatarHelp("speak_frog3");
util.Say("say_frog");
util.ObjectShow("Question_1");
util.StrikeoutNote("1frogs3");
util.RemoveNote("1frogs3");
util.RemoveNote("1frogs31");
util.RemoveNote("1frogs3a");   
util.RemoveNote("1frogs3b");
}
}
	}
}
