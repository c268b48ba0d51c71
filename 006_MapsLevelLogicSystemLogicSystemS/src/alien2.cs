/*
 * Runs this alien's two-stage exchange on each click, with Owner.Status holding the stage between
 * clicks. At 0 it opens the "alien2a" dialog, whose closing is handled in map.DialogClosed. At 1
 * it accepts the item that dama_items adds, but only if that item is the current cursor. At 2 a
 * click does nothing.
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
	public class alien2 : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public alien2( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// The handler forwards to Click only while LogicSystemManager.Instance is non-null.
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
				if (Owner.Status==0){
							   util.SayNPC("alien","alien2a");
								Owner.Status=1;
								util.ObjectHide("Question_Alien2");
								Owner.Enabled=false;
								}
				else
				if (Owner.Status==1){
						// A wrong cursor leaves Status at 1, so the player can click again with
						// the right item.
						if (GameMap.Instance.IsCursor("dama_items.png")){

								util.StepProgress();
								Owner.Status=2;
								Owner.Enabled=false;
								util.ObjectHide("Question_Alien2");
								// Removes the dama_items.png item that dama_items put in the
								// inventory once the set was complete.
								GameMap.Instance.AddScreenMessage("inv_remove:dama_items.png");
			
								util.ObjectHide("Alien2");
								util.ObjectShow("l12_Ufo-DAMA_0");
								util.ObjectEnable("Alien3");
								util.AvatarHelp("speak_alien");
								util.StrikeoutNote("b1");
								util.RemoveNotes("b3");
							}
						else{
							util.Say("error_dama");
						}
				}
		}

	}
}
