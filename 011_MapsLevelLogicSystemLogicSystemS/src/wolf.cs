/*
 * Drives the wolf object's click reactions through a status number stored on its owning
 * HOCollected entity. The constructor subscribes to the owner's Click event. Each click runs the
 * branch for the current Status, shows a dialog line, hides question markers and, in some states,
 * advances Status. Status 5 needs the "krem.png" cursor; when it succeeds, the map's designer
 * method "mult" runs. multFinished then restores the owner and makes "hvost" available.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class wolf : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;

		public wolf( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
            this.__ownerEntity = ownerEntity;
			// Click runs only while LogicSystemManager.Instance exists, so a click with no logic
			// system manager does nothing.
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					Click();
			};

		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Each status is tested in turn and the matching branch returns. Statuses not listed, such
		/// as 8, have no effect. 0 moves to 1, 3 to 4, 5 to 6 with the right cursor and 6 to 7; 1,
		/// 2, 4 and 7 only speak.
		/// </summary>
		public void Click()
        {
            if (Owner.Status == 0)
            {
                util.SayNPC("wolf", "wolf1a");
                Owner.Status = 1;

                util.ObjectHide( "Question_Deer" );
                util.ObjectHide( "Question_Wolf" );

                return;
            }

            if (Owner.Status == 1)//Волку не нравится, что олень без сердца.
            {
                util.SayNPC("wolf", "wolf2a");

                util.ObjectHide( "Question_Wolf" );

                return;
            }

            if (Owner.Status == 2)
            {
                util.SayNPC("wolf", "wolf3a");

                // Status 2 leaves Status unchanged but disables the owner.
                Owner.Enabled = false;

                util.ObjectHide( "Question_Wolf" );

                return;
            }
            if (Owner.Status == 3)
            {
                util.Say("Smile", "wolf4a_me");
 
                Owner.Status = 4;
                util.ObjectHide( "Question_Wolf" );

                return;
            }
            if (Owner.Status == 4)//волк без хвоста
            {
                util.Say("volk_hand_error");
                util.ObjectHide( "Question_Wolf" );

                return;
            }
            if (Owner.Status == 5)
            {
                // Only with "krem.png" as the cursor is the item removed from the inventory, note
                // "y0" struck out and progress stepped. Otherwise a dialog line is shown and
                // Status stays 5.
                if (GameEntities.GameMap.Instance.IsCursor("krem.png"))
                {
                    util.ObjectHide( "Question_Wolf" );

                    GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:krem.png" );

                    util.StrikeoutNote( "y0" );
                    Owner.Status = 6;
                    util.StepProgress();

                    // хвост даром не возьмет, читать мораль будет
                                                                  
                    util.AvatarHelp( "take_hvost" );
                    // mult runs before the owner is disabled. multFinished sets Enabled back to
                    // true.
                    mult();
                    Owner.Enabled = false;

                    // удаляем крестики
                    util.RemoveNotes( "x" );

                    return;
                }
                else
                {
                    util.Say("volk_krem_error");
                    return;
                }
            }
            if (Owner.Status == 6)
            {
                // Status 6 enables "Pugalo_sc_0" and sets the status of "hvost" to 1.
                util.ObjectEnable( "Pugalo_sc_0" );
                util.ObjectShow( "Question_Pugalo" );

                util.ObjectHide( "Question_Wolf" );

                // волк рычад при попытке взять хвост
                util.SayNPC("wolf", "rrrr");
                Owner.Status = 7;
                // можно взять хвост
                util.ObjectSetStatus( "hvost", 1 );
            
                //AI: Волк рычит, и говорит тебе, чтобы ты шел к Лесному Пугалу.
                util.AvatarHelp( "speak_pugalo" );
                return;
            }
            if (Owner.Status == 7)
            {
                util.SayNPC("wolf", "rrrr");

                util.ObjectHide( "Question_Wolf" );

                return;
            }
            if (Owner.Status == 17)
            {
                util.ObjectHide( "Question_Wolf" );
                return;
            }
        }

        public void mult()
        {
            // Looks up the map logic class "wolf" and its designer method "mult" by name, then
            // runs it with this instance and an empty argument array.
            Engine.EntitySystem.LogicClass logic_l_wolf = Engine.EntitySystem.LogicSystemManager.Instance.MapClassManager.GetByName( "wolf" );

            Engine.EntitySystem.LogicSystem.LogicDesignerMethod mult = (Engine.EntitySystem.LogicSystem.LogicDesignerMethod)logic_l_wolf.GetMethodByName( "mult" );
            mult.Execute( this, new object[ 0 ] );
        }

        public void hvost_round()
        {
            Owner.SetAnimation( "Hvost", "Round", true, 0.0f );
        }

        public void multFinished()
        {
            // Fixed angles are converted to a quaternion for the owner's rotation.
            Engine.MathEx.Angles a = new Engine.MathEx.Angles( 3.45203E+02f, 1.487053E+01f, 1.472397E+02f );
            Owner.Rotation = a.ToQuat();

            // Shows and enables the "hvost" object, hides the "Hvost" mesh alias on "wolf_0", and
            // removes notes keyed "y0".
            util.ObjectShow( "hvost" );
            util.ObjectEnable( "hvost" );
            util.ObjectHideMesh( "wolf_0", "Hvost" );

            Owner.SetAnimation( "Idle" );
            Owner.Enabled = true;

            util.RemoveNotes( "y0" );
		}
	}
}
