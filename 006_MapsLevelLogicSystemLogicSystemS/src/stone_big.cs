/*
 * Reacts to two events of its owner. The first click (Status 0) advances progress, moves Status to
 * 1, disables the owner, enables the ship l12_Kosmolet_0 and swaps note d3 for d4; later clicks do
 * nothing. When the owner's track finishes, it hides Alien4, re-enables the UFO and its question
 * marker, and clears the a to d note groups.
 */
using Engine;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.Utils;
using Engine.FileSystem;
using GameEntities;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class stone_big : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public stone_big( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// Both handlers run only while LogicSystemManager.Instance is non-null.
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};

			ownerEntity.TrackFinished += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					TrackFinished();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Status==0){
			util.StepProgress();
			util.Say("Cry", "big_stone");
			Owner.Status=1;
			
			Owner.Enabled=false;
			util.ObjectEnable("l12_Kosmolet_0");
			util.AvatarHelp("start_zvezdolet");
			// d3 is the stone note map adds when "alien5a" closes.
			util.StrikeoutNote("d3");
			util.AddSmallBlackNote("d4","zvezdolet",1);
			}

		}

		public void TrackFinished()
		{

			util.ObjectHide("Alien4");
			util.ObjectEnable("l12_Ufo-MISTER_0");
			util.ObjectShow("Question_Alien1");
			util.StrikeoutNote("d1");
			// RemoveNotes takes group prefixes, as map passes "a3" to clear notes keyed "a3_".
			// Here single letters are passed for the a, b, c and d groups.
			util.RemoveNotes("a");
			util.RemoveNotes("b");
			util.RemoveNotes("c");
			util.RemoveNotes("d");
		}

	}
}
