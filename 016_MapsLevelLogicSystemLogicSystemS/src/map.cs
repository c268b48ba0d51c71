/*
 * Drives one level's quest chain for a game map by reacting to four map events: a dialog closing,
 * an inventory item being clicked, the map being created, and a skip request. The constructor
 * subscribes a delegate to each event, and each delegate forwards to a handler of the same name
 * only while LogicSystemManager.Instance exists. Each handler compares the incoming name against
 * fixed keys and calls util helpers to step progress, make objects collectable, show or hide
 * objects, and add, strike out or remove notes. It also sends text commands through
 * GameMap.Instance.AddScreenMessage in a "command:arguments" form such as inv_add, inv_remove,
 * pic_add, counter_add, wnd and setCamera. Most keys passed to util.Say or util.SayNPC reappear as
 * branch names in DialogClosed, so closing one dialog leads to the next step. Note keys start with
 * a group letter, and the end of each chapter clears whole groups with util.RemoveNotes.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Logic object bound to one GameMap entity, which the constructor passes to the
	/// LogicEntityObject base as a plain Entity.
	/// </summary>
	public class map : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		/// <summary>
		/// Holds the map passed to the constructor, returned by Owner; the handlers below use
		/// GameMap.Instance instead of this field.
		/// </summary>
		private GameEntities.GameMap __ownerEntity;

		public map( GameEntities.GameMap ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			// The field is set before any subscription, so Owner is valid by the time any
			// forwarded event runs.
			__ownerEntity = ownerEntity;
			// Each delegate ignores the sender argument and forwards only the name or flag,
			// skipping the call whenever LogicSystemManager.Instance is null.
			ownerEntity.DialogClosed += delegate ( GameEntities.GameMap __entity, string name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					DialogClosed( name );
			};
			ownerEntity.InvertoryItemClick += delegate ( GameEntities.GameMap __entity, string name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					InvertoryItemClick( name );
			};
			// The loaded flag is passed through, but PostCreated does not read it.
			ownerEntity.PostCreated += delegate ( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
			ownerEntity.Skip += delegate ( GameEntities.GameMap __entity, string a_name )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
					Skip( a_name );
			};
		}

		/// <summary>
		/// Returns the map given to the constructor; it never changes afterwards.
		/// </summary>
		public GameEntities.GameMap Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Reacts to a closed dialog, or to a name reported by a puzzle or reset, by running at
		/// most one branch. The blocks are separate if statements, grouped with else-if only inside
		/// a single dialog chain, and every key is distinct. A name that matches no key does
		/// nothing.
		/// </summary>
		public void DialogClosed( string name )
		{
			// The first chukcha chain runs in four steps: chukcha1a_me prompts chukcha1b, then
			// chukcha1b_me, then chukcha1c, and only that last closing steps progress and opens
			// the shovel task.
			if( name == "chukcha1a_me" )
			{
				util.SayNPC( "chukcha", "chukcha1b" );
			}
			else if( name == "chukcha1b" )
			{
				util.Say( "Surprise", "chukcha1b_me" );
			}
			else if( name == "chukcha1b_me" )
			{
				util.SayNPC( "chukcha", "chukcha1c" );
			}
			else if( name == "chukcha1c" )
			{
				util.StepProgress();
				util.ObjectEnable( "l8_Lopata_0" );
				// Notes in a group follow one pattern: key 1 holds the task text, key 2 is a
				// newline spacer, and key 3 lists the object names to find. The shared letter lets
				// RemoveNotes("b") clear the whole group later.
				util.AddSmallNote( "b1", "free_chuckha" );
				util.AddSmallNote( "b2", "\n" );
				string[] q = { "l8_Lopata_0" };
				util.AddSmallNote( "b3", "lopata", q );
				util.AvatarHelp( "find_lopata" );
			}

			// When the cart puzzle finishes, the empty cart and sacks are hidden and the full cart
			// is shown and enabled in their place. The tools icon is then removed from the
			// inventory bar.
			if( name == "TelegaPuzzleComplete" )
			{
				util.StepProgress();

				util.ObjectDisable( "l8_Telega_0" );
				util.ObjectHide( "l8_Telega_0" );
				util.ObjectHide( "l8_Meshki_0" );
				util.ObjectShow( "l8q_Telega_full_0" );
				util.ObjectEnable( "l8q_Telega_full_0" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:telega_tools.png" );
				util.AvatarHelp( "move_telega" );
			}

			if( name == "chukcha2a" )
			{
				util.StepProgress();
				// The collectable list is the union of the per-note arrays below: five logs, three
				// matches and one box, nine names in all.
				string[] enableObjs6 = { "l8_Brevno01_0", "l8_Brevno02_0", "l8_Brevno03_0", "l8_Brevno04_0", "l8_Brevno05_0", "l8_Spichka_0", "l8_Spichka01_0", "l8_Spichka02_0", "l8_Korobok_0" };
				util.EnableItemsToCollected( enableObjs6 );
				util.AddSmallNote( "c02", "make_fire" );
				util.AddSmallNote( "c03", "\n" );
				string[] q = { "l8_Brevno01_0", "l8_Brevno02_0", "l8_Brevno03_0", "l8_Brevno04_0", "l8_Brevno05_0" };
				string[] w = { "l8_Spichka_0", "l8_Spichka01_0", "l8_Spichka02_0" };
				string[] e = { "l8_Korobok_0" };
				// EasyMode chooses only between AddSmallNoteEasyMode and AddSmallNote; the keys
				// and the name lists are the same in both branches.
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "c1", "brevno", q );
					util.AddSmallNoteEasyMode( "c2", "spichka", w );
					util.AddSmallNoteEasyMode( "c3", "korobok", e );
				}
				else
				{
					util.AddSmallNote( "c1", "brevno", q );
					util.AddSmallNote( "c2", "spichka", w );
					util.AddSmallNote( "c3", "korobok", e );
				}
				util.AvatarHelp( "find_koster" );
			}

			if( name == "chukcha3a" )
			{
				util.StepProgress();
				string[] enableObjs7 = { "l8_flower01_0", "l8_flower02_0", "l8_flower03_0", "l8_flower04_0", "l8_Chashka_0" };
				util.EnableItemsToCollected( enableObjs7 );
				util.AddSmallNote( "d02", "tea_chuckha" );
				util.AddSmallNote( "d03", "\n" );
				string[] q = { "l8_flower01_0", "l8_flower02_0", "l8_flower03_0", "l8_flower04_0" };
				string[] w = { "l8_Chashka_0" };
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "d1", "flower", q );
					util.AddSmallNoteEasyMode( "d2", "chashka", w );
				}
				else
				{
					util.AddSmallNote( "d1", "flower", q );
					util.AddSmallNote( "d2", "chashka", w );
				}
				util.AvatarHelp( "find_tea" );
			}

			if( name == "chukcha4a" )
			{
				util.StepProgress();
				string[] enableObjs12 = { "l8_Gun_0", "l8_Binokl_0", "l8_Noj_0", "l8_Liji1_0", "l8_Liji2_0" };
				util.EnableItemsToCollected( enableObjs12 );
				util.AddSmallNote( "e02", "hunter_tools" );
				util.AddSmallNote( "e03", "\n" );
				// This task has no EasyMode branch, so the same four notes are added in either
				// mode.
				string[] q = { "l8_Gun_0" };
				string[] w = { "l8_Binokl_0" };
				string[] e = { "l8_Noj_0" };
				string[] r = { "l8_Liji1_0", "l8_Liji2_0" };
				util.AddSmallNote( "e1", "gun", q );
				util.AddSmallNote( "e2", "binokl", w );
				util.AddSmallNote( "e3", "noj", e );
				util.AddSmallNote( "e4", "liji", r );
				util.AvatarHelp( "find_hunters" );
			}

			if( name == "chukcha5a" )
			{
				util.StepProgress();
				// Only one snowdrift becomes collectable here; the XOPuzzleComplete branch
				// disables it again.
				util.EnableItemsToCollected( new string[] { "l8_Sugrob2_0" } );
				util.AddSmallNote( "f02", "play_XO" );
				util.AvatarHelp( "play_chukcha" );
				// The window is opened directly from this handler. The XOPuzzleComplete branch
				// below handles the matching completion name.
				GameEntities.GameMap.Instance.ShowWindow( "XOPuzzle" );
			}

			if( name == "XOPuzzleComplete" )
			{
				util.StepProgress();
				// The f02 task line is struck out rather than removed, so it stays visible until
				// RemoveNotes("f") runs at chukcha6a.
				util.StrikeoutNote( "f02" );
				util.ObjectEnable( "Chykcha" );
				util.ObjectDisable( "l8_Sugrob2_0" );
				util.AvatarHelp( "speak_chukcha" );
				util.ObjectShow( "Question_Chukcha" );
			}

			if( name == "chukcha6a" )
			{
				util.StepProgress();
				util.EnableItemsToCollected( new string[] { "Pinguin" } );
				// This ends the chukcha chapter by clearing note groups b to f. Each chapter end
				// adds one sharik picture: the first number in the command grows 17, 43, 68, 94,
				// 120 across the five chapters while the second stays 189.
				util.RemoveNotes( "b" );
				util.RemoveNotes( "c" );
				util.RemoveNotes( "d" );
				util.RemoveNotes( "e" );
				util.RemoveNotes( "f" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:sharik1.png, 17, 189" );
				util.AvatarHelp( "speak_pinguin" );
				util.ObjectShow( "Question_Pinguin" );
			}

			if( name == "pinguin1a_me" )
			{
				util.SayNPC( "pinguin", "pinguin1b" );
			}
			else if( name == "pinguin1b" )
			{
				// This is the one-argument form of Say; other branches pass an extra first
				// argument such as "Surprise" or "Smile".
				util.Say( "pinguin1b_me" );
			}
			else if( name == "pinguin1b_me" )
			{
				util.StepProgress();
				// Enables the book that is picked up here. Clicking it in the inventory is handled
				// by the slovarik branch of InvertoryItemClick, which continues this task.
				util.EnableItemsToCollected( new string[] { "l8_Book-pinguin_0" } );
				util.AddSmallNote( "g1", "find_book" );
				util.AddSmallNote( "g2", "\n" );
				string[] q = { "l8_Book-pinguin_0" };
				util.AddSmallNote( "g3", "slovarik", q );
				util.AvatarHelp( "find_slovarik" );
			}

			if( name == "pinguin2a" )
			{
				util.Say( "Smile", "pinguin2a_me" );
			}
			else if( name == "pinguin2a_me" )
			{
				util.SayNPC( "pinguin", "pinguin2b" );
			}
			else if( name == "pinguin2b" )
			{
				util.StepProgress();
				// The nine names are the rod, the bucket and seven worms, split into q, w and e
				// for the three item notes.
				string[] enableObjs23 = { "l8_Ydochka_0", "l8_Vedro_0", "l8_Chervak01_0", "l8_Chervak02_0", "l8_Chervak03_0", "l8_Chervak04_0", "l8_Chervak05_0", "l8_Chervak06_0", "l8_Chervak07_0" };
				util.EnableItemsToCollected( enableObjs23 );
				string[] q = { "l8_Ydochka_0" };
				string[] w = { "l8_Vedro_0" };
				string[] e = { "l8_Chervak01_0", "l8_Chervak02_0", "l8_Chervak03_0", "l8_Chervak04_0", "l8_Chervak05_0", "l8_Chervak06_0", "l8_Chervak07_0" };
				util.AddSmallNote( "h1", "take_fish" );
				util.AddSmallNote( "h2", "\n" );
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "h3", "udochka", q );
					util.AddSmallNoteEasyMode( "h4", "vedro", w );
					util.AddSmallNoteEasyMode( "h5", "chervak", e );
				}
				else
				{
					util.AddSmallNote( "h3", "udochka", q );
					util.AddSmallNote( "h4", "vedro", w );
					util.AddSmallNote( "h5", "chervak", e );
				}
				util.AvatarHelp( "find_fishing" );
			}

			// The fish puzzle swaps the rod icon for the fish2 icon. It strikes out the h1 task
			// line but removes the three item lines h3 to h5.
			if( name == "FishPuzzleComplete" )
			{
				util.StepProgress();
				util.ObjectEnable( "Pinguin" );
				util.ObjectDisable( "l8_Water_0" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:ydochka.png" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:fish2.png, 45, 631" );
				util.StrikeoutNote( "h1" );
				util.RemoveNote( "h3" );
				util.RemoveNote( "h4" );
				util.RemoveNote( "h5" );
				util.AvatarHelp( "give_fish" );
			}

			if( name == "pinguin3a" )
			{
				util.StepProgress();
				// Only the pipe object is made collectable here. The pipe pieces themselves are
				// enabled later by the vodoprovod1 branch.
				util.EnableItemsToCollected( new string[] { "Vodoprovod" } );
				util.AddSmallNote( "i1", "fix_vodoprovod" );
				util.AddSmallNote( "i2", "\n" );
				util.AvatarHelp( "fix_vodoprovod" );
			}

			// This branch adds no notes; it only makes the five pipe pieces collectable.
			if( name == "vodoprovod1" )
			{
				util.StepProgress();
				string[] enableObjs32 = { "l8_Trubka01_0", "l8_Trubka02_0", "l8_Trubka03_0", "l8_Trubka04_0", "l8_Trubka05_0" };
				util.EnableItemsToCollected( enableObjs32 );
			}

			// The repaired pipe segment is shown, and the pinguin is enabled again so the next
			// dialog can start.
			if( name == "TrubaPuzzleComplete" )
			{
				util.StepProgress();
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:tryba.png" );
				util.ObjectDisable( "Vodoprovod" );
				util.ObjectEnable( "Pinguin" );
				util.ObjectShow( "l8_Tryba-segment_0" );
				util.StrikeoutNote( "i1" );
				util.RemoveNote( "i3" );
				util.AvatarHelp( "speak_pinguin" );
			}

			if( name == "pinguin4a" )
			{
				util.StepProgress();
				util.EnableItemsToCollected( new string[] { "l8_Metla_0" } );
				util.AddSmallNote( "j1", "hide_sled" );
				util.AddSmallNote( "j2", "\n" );
				string[] q = { "l8_Metla_0" };
				util.AddSmallNote( "j3", "metla", q );
				util.AvatarHelp( "find_metla" );
			}

			if( name == "pinguin5a" )
			{
				util.StepProgress();
				util.EnableItemsToCollected( new string[] { "Snegovik" } );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:sharik2.png, 43, 189" );
				// This ends the pinguin chapter by clearing note groups g to j.
				util.RemoveNotes( "g" );
				util.RemoveNotes( "h" );
				util.RemoveNotes( "i" );
				util.RemoveNotes( "j" );
				util.AvatarHelp( "speak_snowman" );
				util.ObjectShow( "Question_Snegovik" );
			}

			if( name == "snegovik1a_me" )
			{
				util.SayNPC( "snegovik", "snegovik1b" );
			}
			else if( name == "snegovik1b" )
			{
				util.StepProgress();
				// The eight snowman parts are listed as pictures through the pic_add commands
				// below, not as a note list.
				string[] enableObjs41 = { "l8_Golova_0", "l8_Telo1_0", "l8_Telo2_0", "l8_Morkovka01_0", "l8_Ryka-1_0", "l8_Ryka-2_0", "l8_Sharfik_0", "l8_Shlapa_0" };
				util.EnableItemsToCollected( enableObjs41 );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:komok1.png, 68, 335" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:komok2.png, 89, 287" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:komok3.png, 101, 245" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:vetka1.png, 19, 254" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:vetka2.png, 67, 242" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:shapka.png, 17, 295" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:sharfik.png, 22, 337" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:morkovka.png, 25, 240" );
				util.AvatarHelp( "find_snow" );
			}

			if( name == "snegovik2a" )
			{
				util.StepProgress();
				// The twelve names are two umbrella parts and ten snowflakes, split into q and w
				// for the notes.
				string[] enableObjs42 = { "l8_Zont-1_0", "l8_Zont-2_0", "l8_Snejinka01_0", "l8_Snejinka02_0", "l8_Snejinka03_0", "l8_Snejinka04_0", "l8_Snejinka05_0", "l8_Snejinka06_0", "l8_Snejinka07_0", "l8_Snejinka08_0", "l8_Snejinka09_0", "l8_Snejinka10_0" };
				util.EnableItemsToCollected( enableObjs42 );
				util.AddSmallNote( "k1", "cold_snowman" );
				util.AddSmallNote( "k2", "\n" );
				string[] q = { "l8_Zont-1_0", "l8_Zont-2_0" };
				string[] w = { "l8_Snejinka01_0", "l8_Snejinka02_0", "l8_Snejinka03_0", "l8_Snejinka04_0", "l8_Snejinka05_0", "l8_Snejinka06_0", "l8_Snejinka07_0", "l8_Snejinka08_0", "l8_Snejinka09_0", "l8_Snejinka10_0" };
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "k3", "zont", q );
					util.AddSmallNoteEasyMode( "k4", "snowflake", w );
				}
				else
				{
					util.AddSmallNote( "k3", "zont", q );
					util.AddSmallNote( "k4", "snowflake", w );
				}
				util.AvatarHelp( "find_zont" );
			}

			if( name == "snegovik3a" )
			{
				util.StepProgress();
				string[] enableObjs44 = { "" };
				util.EnableItemsToCollected( enableObjs44 );
				util.AvatarHelp( "find_holodilnik" );
				// The fridge is enabled by name here, while its parts arrive in snegovik4a. The
				// Skip handler's "kran" branch also moves this fridge object.
				util.ObjectEnable( "l8_Holodilnik_0" );
			}

			if( name == "snegovik4a" )
			{
				util.StepProgress();
				string[] enableObjs45 = { "l8_Gaika01_0", "l8_Gaika02_0", "l8_Gaika03_0", "l8_Gaika04_0", "l8_Gaika05_0", "l8_Pryjinka01_0", "l8_Pryjinka02_0", "l8_Pryjinka03_0", "l8_Shyryp01_0", "l8_Shyryp02_0", "l8_Shyryp03_0" };
				util.EnableItemsToCollected( enableObjs45 );
				util.AddSmallNote( "l1", "fix_holodilnik" );
				util.AddSmallNote( "l2", "\n" );
				string[] q = { "l8_Gaika01_0", "l8_Gaika02_0", "l8_Gaika03_0", "l8_Gaika04_0", "l8_Gaika05_0" };
				string[] w = { "l8_Pryjinka01_0", "l8_Pryjinka02_0", "l8_Pryjinka03_0" };
				string[] e = { "l8_Shyryp01_0", "l8_Shyryp02_0", "l8_Shyryp03_0" };
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "l3", "gaika", q );
					util.AddSmallNoteEasyMode( "l4", "prujinka", w );
					util.AddSmallNoteEasyMode( "l5", "shurup", e );
				}
				else
				{
					util.AddSmallNote( "l3", "gaika", q );
					util.AddSmallNote( "l4", "prujinka", w );
					util.AddSmallNote( "l5", "shurup", e );
				}
				util.AvatarHelp( "find_zapchasti" );
			}

			// This branch runs when the fridge puzzle finishes. It strikes out l1, drops the item
			// lines, and plays the full fridge's animation before disabling it.
			if( name == "HolodilnikPuzzleComplete" )
			{
				util.StrikeoutNote( "l1" );
				util.RemoveNote( "l3" );
				util.RemoveNote( "l4" );
				util.RemoveNote( "l5" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:pryjina2.png" );
				// The "as" cast yields null when the name is missing or the entity is not an
				// HOCollected, and the animation is then skipped without error.
				GameEntities.HOCollected tst27 = Engine.EntitySystem.Entities.Instance.GetByName( "l8_Holodilnik_full_0" ) as GameEntities.HOCollected;
				if( tst27 != null )
					tst27.SetAnimation( "Open", false );
				util.ObjectDisable( "l8_Holodilnik_full_0" );
				util.ObjectEnable( "Snegovik" );
				util.AvatarHelp( "speak_snowman" );
				// Two particle sets, Snow1 and Snow2, are started on the same fridge object after
				// it has been disabled.
				util.ObjectShowParticles( "l8_Holodilnik_full_0", "Snow1" );
				util.ObjectShowParticles( "l8_Holodilnik_full_0", "Snow2" );
			}

			if( name == "snegovik5a" )
			{
				util.StepProgress();
				// The twelve icicle names are repeated in q for a single note line, m3.
				string[] enableObjs53 = { "l8_Sosylka01_0", "l8_Sosylka02_0", "l8_Sosylka03_0", "l8_Sosylka04_0", "l8_Sosylka05_0", "l8_Sosylka06_0", "l8_Sosylka07_0", "l8_Sosylka08_0", "l8_Sosylka09_0", "l8_Sosylka10_0", "l8_Sosylka11_0", "l8_Sosylka12_0" };
				util.EnableItemsToCollected( enableObjs53 );
				util.AddSmallNote( "m1", "find_sosulki" );
				util.AddSmallNote( "m2", "\n" );
				string[] q = { "l8_Sosylka01_0", "l8_Sosylka02_0", "l8_Sosylka03_0", "l8_Sosylka04_0", "l8_Sosylka05_0", "l8_Sosylka06_0", "l8_Sosylka07_0", "l8_Sosylka08_0", "l8_Sosylka09_0", "l8_Sosylka10_0", "l8_Sosylka11_0", "l8_Sosylka12_0" };
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "m3", "sosulka", q );
				}
				else
				{
					util.AddSmallNote( "m3", "sosulka", q );
				}
				util.AvatarHelp( "find_sosulki" );
			}

			if( name == "snegovik6a" )
			{
				util.StepProgress();
				util.ObjectEnable( "Santa" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:sharik3.png, 68, 189" );
				// This ends the snowman chapter by clearing note groups k to m and enabling Santa.
				util.RemoveNotes( "k" );
				util.RemoveNotes( "l" );
				util.RemoveNotes( "m" );
				util.AvatarHelp( "speak_santa" );
			}

			if( name == "santa1a_me" )
			{
				util.SayNPC( "santa", "santa1b" );
			}
			else if( name == "santa1b" )
			{
				util.StepProgress();
				// The list holds five l8_Mishka, four l8_car and three l8_ball objects.
				string[] enableObjs60 = { "l8_Mishka01_0", "l8_Mishka02_0", "l8_Mishka03_0", "l8_Mishka04_0", "l8_Mishka05_0", "l8_car01_0", "l8_car02_0", "l8_car03_0", "l8_car04_0", "l8_ball01_0", "l8_ball02_0", "l8_ball03_0" };
				util.EnableItemsToCollected( enableObjs60 );
				// The counter totals depend on the mode. Normal mode uses ball 3, car 4 and bear
				// 5, which match the three ball, four car and five l8_Mishka names enabled above.
				// Easy mode uses lower totals of 2, 2 and 3, while the pictures are identical in
				// both modes.
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:ball.png, 84, 240" );
					GameEntities.GameMap.Instance.AddScreenMessage( "counter_add:ball, 24, 253, 2" );
					GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:car.png, 83, 309" );
					GameEntities.GameMap.Instance.AddScreenMessage( "counter_add:car, 24, 312, 2" );
					GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:bear.png, 90, 353" );
					GameEntities.GameMap.Instance.AddScreenMessage( "counter_add:bear, 24, 371, 3" );
				}
				else
				{
					GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:ball.png, 84, 240" );
					GameEntities.GameMap.Instance.AddScreenMessage( "counter_add:ball, 24, 253, 3" );
					GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:car.png, 83, 309" );
					GameEntities.GameMap.Instance.AddScreenMessage( "counter_add:car, 24, 312, 4" );
					GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:bear.png, 90, 353" );
					GameEntities.GameMap.Instance.AddScreenMessage( "counter_add:bear, 24, 371, 5" );
				}
				util.AvatarHelp( "find_toys" );
			}

			if( name == "santa2a" )
			{
				util.StepProgress();
				string[] enableObjs61 = { "l8_EL_0", "l8_EL01_0", "l8_EL02_0" };
				util.EnableItemsToCollected( enableObjs61 );
				util.AddSmallNote( "n1", "fire_lights" );
				util.AddSmallNote( "n2", "\n" );
				string[] q = { "l8_EL_0", "l8_EL01_0", "l8_EL02_0" };
				util.AddSmallNote( "n3", "elka", q );
				util.AvatarHelp( "fire_tree" );
			}

			// Each reset name reopens its ElPuzzle window through a wnd command that carries the
			// matching El-n gui file.
			if( name == "El-1Reset" )
			{
				GameEntities.GameMap.Instance.AddScreenMessage( "wnd:ElPuzzle El-1.gui" );
			}
			else if( name == "El-2Reset" )
			{
				GameEntities.GameMap.Instance.AddScreenMessage( "wnd:ElPuzzle El-2.gui" );
			}
			else if( name == "El-3Reset" )
			{
				GameEntities.GameMap.Instance.AddScreenMessage( "wnd:ElPuzzle El-3.gui" );
			}

			// Each completion marks one tree collected and re-adds note n3 with the full
			// three-tree list. The mapping is El-1 to l8_EL01_0, El-2 to l8_EL02_0 and El-3 to
			// l8_EL_0. The closing block runs only when IsAllItemsCollected passes for all three
			// trees. For example, after El-1 and El-2 only, l8_EL_0 is still pending and the check
			// fails. Whichever of the three finishes last triggers the Santa prompt.
			if( name == "El-1Complete" )
			{
				util.StepProgress();
				util.ObjectDisable( "l8_EL01_0" );
				util.ObjectCollected( "l8_EL01_0" );
				string[] q61 = { "l8_EL_0", "l8_EL01_0", "l8_EL02_0" };
				string[] w61 = { "Santa" };
				util.AddSmallNote( "n3", "elka", q61 );
				if( util.IsAllItemsCollected( q61, w61 ) )
				{
					util.StrikeoutNote( "n1" );
					util.RemoveNote( "n3" );
					util.AvatarHelp( "speak_santa" );
					util.ObjectShow( "Question_Santa" );
				}
			}
			else if( name == "El-2Complete" )
			{
				util.StepProgress();
				util.ObjectDisable( "l8_EL02_0" );
				util.ObjectCollected( "l8_EL02_0" );
				string[] q62 = { "l8_EL_0", "l8_EL01_0", "l8_EL02_0" };
				string[] w62 = { "Santa" };
				util.AddSmallNote( "n3", "elka", q62 );
				if( util.IsAllItemsCollected( q62, w62 ) )
				{
					util.StrikeoutNote( "n1" );
					util.RemoveNote( "n3" );
					util.AvatarHelp( "speak_santa" );
					util.ObjectShow( "Question_Santa" );
				}
			}
			else if( name == "El-3Complete" )
			{
				util.StepProgress();
				util.ObjectDisable( "l8_EL_0" );
				util.ObjectCollected( "l8_EL_0" );
				string[] q63 = { "l8_EL_0", "l8_EL01_0", "l8_EL02_0" };
				string[] w63 = { "Santa" };
				util.AddSmallNote( "n3", "elka", q63 );
				if( util.IsAllItemsCollected( q63, w63 ) )
				{
					util.StrikeoutNote( "n1" );
					util.RemoveNote( "n3" );
					util.AvatarHelp( "speak_santa" );
					util.ObjectShow( "Question_Santa" );
				}
			}

			if( name == "santa3a" )
			{
				util.StepProgress();
				string[] enableObjs64 = { "l8_Olen1_0", "l8_Olen2_0" };
				util.EnableItemsToCollected( enableObjs64 );
				util.AddSmallNote( "o1", "save_deers" );
				util.AddSmallNote( "o2", "\n" );
				util.AvatarHelp( "save_deers" );
			}

			// After the deer puzzle, both deer are disabled and then moved to fixed positions.
			// Their rotations are built from Angles with only the third component set, 307 and
			// 260, and converted with ToQuat.
			if( name == "OleniPuzzleComplete" )
			{
				util.StepProgress();
				string[] tst65 = { "l8_Olen1_0", "l8_Olen2_0" };
				util.ObjectsDisable( tst65 );
				util.ObjectEnable( "Santa" );
				util.StrikeoutNote( "o1" );
				GameEntities.HOCollected tst66 = Engine.EntitySystem.Entities.Instance.GetByName( "l8_Olen1_0" ) as GameEntities.HOCollected;
				if( tst66 != null )
				{
					tst66.Position = new Engine.MathEx.Vec3( -19.09282f, -16.22584f, 26.69299f );
					tst66.Rotation = new Engine.MathEx.Angles( 0f, 0f, 307f ).ToQuat();
				}
				// The same variable is reused for the second deer, and each lookup has its own
				// null check.
				tst66 = Engine.EntitySystem.Entities.Instance.GetByName( "l8_Olen2_0" ) as GameEntities.HOCollected;
				if( tst66 != null )
				{
					tst66.Position = new Engine.MathEx.Vec3( -20.26274f, -17.861f, 27.93648f );
					tst66.Rotation = new Engine.MathEx.Angles( 0f, 0f, 260f ).ToQuat();
				}
				util.AvatarHelp( "speak_santa" );
			}

			if( name == "santa4a" )
			{
				util.StepProgress();
				// The camera is switched to the named bridge curve before the five bridge pieces
				// become collectable.
				GameEntities.GameMap.Instance.AddScreenMessage( "setCamera:MapCameraCurve_Bridge" );
				string[] enableObjs67 = { "l8_Mostik2_0", "l8_Mostik3_0", "l8_Mostik4_0", "l8_Mostik5_0", "l8_Mostik6_0" };
				util.EnableItemsToCollected( enableObjs67 );
				util.AddSmallNote( "p1", "fix_bridge" );
				util.AddSmallNote( "p2", "\n" );
				string[] q = { "l8_Mostik2_0", "l8_Mostik3_0", "l8_Mostik4_0", "l8_Mostik5_0", "l8_Mostik6_0" };
				util.AddSmallNote( "p3", "mostik", q );
				util.AvatarHelp( "fix_most" );
			}

			if( name == "santa5a" )
			{
				util.StepProgress();
				util.ObjectEnable( "Medved" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:sharik4.png, 94, 189" );
				// This ends the Santa chapter by clearing note groups n to p and enabling the
				// bear.
				util.RemoveNotes( "n" );
				util.RemoveNotes( "o" );
				util.RemoveNotes( "p" );
				util.AvatarHelp( "speak_medved" );
			}

			if( name == "medved1a_me" )
			{
				util.SayNPC( "medved", "medved1b" );
			}
			else if( name == "medved1b" )
			{
				util.StepProgress();
				string[] enableObjs70 = { "l8_Karandash1_0", "l8_Karandash2_0", "l8_Karandash3_0", "l8_Karandash4_0", "l8_Karandash5_0" };
				util.EnableItemsToCollected( enableObjs70 );
				util.AddSmallNote( "q1", "find_pencil" );
				util.AddSmallNote( "q2", "\n" );
				string[] q = { "l8_Karandash1_0", "l8_Karandash2_0", "l8_Karandash3_0", "l8_Karandash4_0", "l8_Karandash5_0" };
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "q3", "pencil", q );
				}
				else
				{
					util.AddSmallNote( "q3", "pencil", q );
				}
				util.AvatarHelp( "find_pencil" );
			}

			if( name == "medved2a" )
			{
				util.StepProgress();
				string[] enableObjs71 = { "l8_Shlapa2_0", "l8_Babochka_0", "l8_Ochki_0", "l8_Chemodan_0", "l8_trost_0" };
				util.EnableItemsToCollected( enableObjs71 );
				util.AddSmallNote( "r1", "find_things" );
				util.AddSmallNote( "r2", "\n" );
				// Each item gets its own black note with the number 1. The keys all start with r,
				// the prefix later passed to RemoveNotes("r").
				util.AddSmallBlackNote( "r3_hat", "hat", 1 );
				util.AddSmallBlackNote( "r3_butterfly", "butterfly", 1 );
				util.AddSmallBlackNote( "r3_ochki", "ochki", 1 );
				util.AddSmallBlackNote( "r3_portfel", "portfel", 1 );
				util.AddSmallBlackNote( "r3_trost", "trost", 1 );
				util.AvatarHelp( "find_things1" );
			}

			if( name == "medved3a" )
			{
				util.StepProgress();
				string[] enableObjs72 = { "l8_book01_0", "l8_book02_0", "l8_book03_0", "l8_book04_0", "l8_book05_0", "l8_book06_0", "l8_book07_0", "l8_book08_0" };
				util.EnableItemsToCollected( enableObjs72 );
				util.AddSmallNote( "s1", "find_books" );
				util.AddSmallNote( "s2", "\n" );
				string[] q = { "l8_book01_0", "l8_book02_0", "l8_book03_0", "l8_book04_0", "l8_book05_0", "l8_book06_0", "l8_book07_0", "l8_book08_0" };
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "s3", "book", q );
				}
				else
				{
					util.AddSmallNote( "s3", "book", q );
				}
				util.AvatarHelp( "find_books" );
			}

			if( name == "medved4a" )
			{
				util.StepProgress();
				string[] enableObjs73 = { "l8_Globus_0", "l8_Teleskop_0", "l8_lineika_0", "l8_Lypa_0", "l8_Kompas_0" };
				util.EnableItemsToCollected( enableObjs73 );
				util.AddSmallNote( "t1", "find_things" );
				util.AddSmallNote( "t2", "\n" );
				// These follow the same pattern as the r3 notes, under the t prefix cleared at
				// medved5a.
				util.AddSmallBlackNote( "t3_globus", "globus", 1 );
				util.AddSmallBlackNote( "t3_telescope", "telescope", 1 );
				util.AddSmallBlackNote( "t3_lineika", "lineika", 1 );
				util.AddSmallBlackNote( "t3_lupa", "lupa", 1 );
				util.AddSmallBlackNote( "t3_kompas", "kompas", 1 );
				util.AvatarHelp( "find_things2" );
			}

			// This is the final chapter. The Say call's key medved5a_me is handled by the next
			// branch, so the level ends only after that dialog closes. The notes and the last
			// sharik picture are updated before that happens.
			if( name == "medved5a" )
			{
				util.StepProgress();
				util.Say( "medved5a_me" );
				GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:sharik5.png, 120, 189" );
				util.RemoveNotes( "q" );
				util.RemoveNotes( "r" );
				util.RemoveNotes( "s" );
				util.RemoveNotes( "t" );
			}
			else if( name == "medved5a_me" )
			{
				// The LevelFinished command is reached only through the medved5a_me dialog key.
				util.Exec( "LevelFinished" );
			}
		}

		/// <summary>
		/// Reacts to a click on an inventory item by its name. Only slovarik and snegovik are
		/// handled, and any other name does nothing.
		/// </summary>
		public void InvertoryItemClick( string name )
		{
			if( name == "slovarik" )
			{
				util.StepProgress();
				// The nine page names are enabled and repeated in q77 for the g4 note. That note
				// joins the g group added when the book was found.
				string[] enableObjs77 = { "l8_Stranica-01_0", "l8_Stranica-02_0", "l8_Stranica-03_0", "l8_Stranica-04_0", "l8_Stranica-05_0", "l8_Stranica-06_0", "l8_Stranica-07_0", "l8_Stranica-08_0", "l8_Stranica-09_0" };
				util.EnableItemsToCollected( enableObjs77 );
				string[] q77 = { "l8_Stranica-01_0", "l8_Stranica-02_0", "l8_Stranica-03_0", "l8_Stranica-04_0", "l8_Stranica-05_0", "l8_Stranica-06_0", "l8_Stranica-07_0", "l8_Stranica-08_0", "l8_Stranica-09_0" };
				if( GameEntities.GameMap.Instance.EasyMode )
				{
					util.AddSmallNoteEasyMode( "g4", "stranica", q77 );
				}
				else
				{
					util.AddSmallNote( "g4", "stranica", q77 );
				}
				// The dictionary icon is removed and re-added with a fourth field, slovarik2. That
				// value differs from the slovarik name matched by this branch.
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:slovarik.png" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:slovarik.png, 52, 640,slovarik2" );
				util.Say( "slovarik_error" );
				util.AvatarHelp( "find_pages" );
			}
			else if( name == "snegovik" )
			{
				util.StepProgress();
				util.ObjectShow( "Snegovik2" );
				util.ObjectEnable( "Snegovik" );
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_remove:snegovik.png" );
				util.AvatarHelp( "speak_snowman" );
			}
		}

		/// <summary>
		/// Builds the note panel's header once the map is created. In World serialization mode it
		/// returns before adding anything.
		/// </summary>
		public void PostCreated( bool loaded )
		{
			if( Engine.EntitySystem.EntitySystemWorld.Instance.SerializationMode == Engine.EntitySystem.SerializationModes.World )
				return;

			// The header notes "0" and "00" take translated UI strings; only "0" uses the big
			// size.
			GameEntities.GameMap.Instance.AddNote( "0", Engine.LanguageManager.Instance.Translate( "UI", "Find:" ), util.BigSize, util.Black );
			GameEntities.GameMap.Instance.AddNote( "00", Engine.LanguageManager.Instance.Translate( "UI", "Line" ), util.SmallSize, util.Black );
			// This is the background picture at the same 17, 189 position used by the first sharik
			// picture at the end of the chukcha chapter.
			GameEntities.GameMap.Instance.AddScreenMessage( "pic_add:sharik_fon.png, 17, 189" );

			// Four newline notes in group a act as spacers. No shown branch removes group a.
			util.AddSmallNote( "a1", "\n" );
			util.AddSmallNote( "a2", "\n" );
			util.AddSmallNote( "a3", "\n" );
			util.AddSmallNote( "a4", "\n" );
		}

		/// <summary>
		/// Skips the crane task; only the name "kran" is handled. It releases the crane, parks the
		/// fridge, closes the crane window, clicks the sled object, and finally disables the crane.
		/// Each entity lookup is null-checked, so missing objects are skipped.
		/// </summary>
		public void Skip( string a_name )
		{
			if( a_name == "kran" )
			{
				GameEntities.HOCrane crane = Engine.EntitySystem.Entities.Instance.GetByName( "Krane" ) as GameEntities.HOCrane;
				// The magnet is toggled off and the crane disabled only when it is magneting; the
				// later ObjectDisable call on "Krane" runs in every case.
				if( crane != null && crane.IsMagneting )
				{
					crane.ToggleMagnit();
					crane.Enabled = false;
				}

				GameEntities.HOCollected holodilnik = Engine.EntitySystem.Entities.Instance.GetByName( "l8_Holodilnik_0" ) as GameEntities.HOCollected;
				if( holodilnik != null )
				{
					holodilnik.Visible = false;
					// The fridge is hidden and placed at a fixed position. It gets the identity
					// quaternion, which clears any rotation left from the crane.
					holodilnik.Position = new Engine.MathEx.Vec3( 8.266881f, -16.06442f, 31f );
					holodilnik.Rotation = new Engine.MathEx.Quat( 0f, 0f, 0f, 1f );
				}

				// Both commands run after the fridge is parked and before the sled click.
				util.Exec( "Skip hide" );
				GameEntities.GameMap.Instance.AddScreenMessage( "CloseKranWindow" );

				GameEntities.HOCollected steam = Engine.EntitySystem.Entities.Instance.GetByName( "l8q_Sani_0" ) as GameEntities.HOCollected;
				// OnClick is called directly on l8q_Sani_0, running that object's click handling
				// without a player click.
				if( steam != null )
					steam.OnClick();

				util.ObjectDisable( "Krane" );
			}
		}
	}
}
