/*
 * Drives the level script from map-wide events. The constructor forwards GameMap's PostCreated,
 * DialogClosed and InvertoryItemClick to same-named methods, each only while a LogicSystemManager
 * instance exists. PostCreated adds two translated header notes. DialogClosed and
 * InvertoryItemClick match on a name to advance progress, unlock collectable items, rewrite the
 * notes list and give avatar hints. Later steps strike out or remove notes by ids added in earlier
 * ones: b1 and b3 after the meshki item click, c1 after NasosPuzzleComplete, d1 and d3 after
 * KartinkiPuzzleComplete, and e3 after SundukPuzzleComplete.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.FileSystem;
using Engine.UISystem;
using GameCommon;
using GameEntities;

using util = Maps_Level__LogicSystem_LogicSystemScripts.util;

namespace Maps_Level_a_LogicSystem_LogicSystemScripts
{
	public class MapLogic : LogicEntityObject
	{
		GameMap __ownerEntity;
		public MapLogic( GameMap ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded ) { if( LogicSystemManager.Instance != null ) PostCreated( loaded ); };
			ownerEntity.DialogClosed += delegate( GameMap __entity, string name ) { if( LogicSystemManager.Instance != null ) DialogClosed( name ); };
			ownerEntity.InvertoryItemClick += delegate( GameMap __entity, string name ) { if( LogicSystemManager.Instance != null ) InvertoryItemClick( name ); };
		}

		/// <summary>
		/// Hides the base Owner with a GameMap-typed view of the same entity held in __ownerEntity.
		/// </summary>
		public new GameMap Owner { get { return __ownerEntity; } }

		public void PostCreated( bool loaded )
		{
			//only start game
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
				return;

			GameMap.Instance.AddNote( "0", LanguageManager.Instance.Translate( "UI", "Find:" ), util.BigSize, util.Black );
			GameMap.Instance.AddNote( "00", LanguageManager.Instance.Translate( "UI", "Line" ), util.SmallSize, util.Black );
		}

		/// <summary>
		/// An if/else chain on the dialog name, so at most one branch runs and unknown names do
		/// nothing. Nothing records that a step has already run, so closing the same dialog again
		/// repeats its progress step, enables and notes.
		/// </summary>
		public void DialogClosed( string name )
		{
			if( name == "capitan1a" )
			{
				util.StepProgress();

				string[] collList = new string[] { "l7a_Box3_0", "l7a_Illuminator_0", 
					"l7a_nojnici_0", "l7a_BalkaL1_0", "l7a_Mesh02_0", "l7a_Kacheli_0", 
					"l7a_Snarad_0", "l7a_Pushka_0", "l7a_Key_0", "l7a_pogreb_0", "l7a_Svechi01_0", 
					"l7a_knopka_0", "l7a_knopka01_0", "l7a_Fireworks_0", "l7a_Fireworks1_0", 
					"l7a_Fireworks2_0",	"l7a_Box5_0" };
				util.EnableItemsToCollected( collList );

				//"Разбрось по воде пингвинов" или Пингвины разбросаны по воде"
				util.AddMiddleNote( "a0", "delete_pinguins" );
				// A "\n" note sits between a task note and its list note here and in the b, c, d
				// and e groups.
				util.AddSmallNote( "a1", "\n" );
				string[] pinguinsList = new string[] { "Pinguin1_0", "Pinguin1_1", 
					"Pinguin1_2", "Pinguin1_3", "Pinguin1_4", "Pinguin1_5", 
					"Pinguin1_6", "Pinguin1_7", "Pinguin1_8", "l7a_Kacheli_0" };
				// The a5 list covers nine Pinguin1 entities plus l7a_Kacheli_0, so that object is
				// counted with them.
				util.AddSmallNote( "a5", "pinguin", pinguinsList );
				util.AvatarHelp( "remove_pinguins" );
			}
			else if( name == "capitan2a_me" )
				util.SayNPC( "capitan", "capitan2b" );
			else if( name == "capitan2b" )
			{
				// Reached after closing capitan2b, which the capitan2a_me branch opens through
				// SayNPC. The capitan3a_me and capitan3b pair below chains the same way.
				util.StepProgress();

				string[] collList2 = new string[] { "l7a_meshok01_0", "l7a_meshok02_0", "l7a_meshok03_0", 
					"l7a_meshok04_0", "l7a_meshok05_0", "l7a_meshok06_0", "l7a_meshok07_0", "l7a_meshok08_0", "l7a_meshok09_0" };
				util.EnableItemsToCollected( collList2 );

				//Две вырезанные дыры на борту
				util.AddSmallNote( "b1", "fix_hole" );
				util.AddSmallNote( "b2", "\n" );
				// EasyMode only selects the note variant; both variants get the same collList2.
				if( GameMap.Instance.EasyMode )
					util.AddSmallNoteEasyMode( "b3", "meshok", collList2 );
				else
					util.AddSmallNote( "b3", "meshok", collList2 );
				util.AvatarHelp( "find_bags" );
			}
			else if( name == "nasos_not_work" )
			{
				util.StepProgress();

				string[] collList3 = new string[] { "l7a_Pryjinka01_0", "l7a_Pryjinka02_0", "l7a_Pryjinka03_0", 
					"l7a_Pryjinka04_0", "l7a_Pryjinka05_0", "l7a_Gvozd01_0", "l7a_Gvozd02_0", "l7a_Gvozd03_0" };
				util.EnableItemsToCollected( collList3 );

				//Насос сломан
				util.AvatarHelp( "find_zapchasti" );
			}
			else if( name == "NasosPuzzleComplete" )
			{
				util.StepProgress();

				// l7a_nasos1_0 was enabled by the meshki inventory click. Here it is disabled and
				// the nasos2 mesh on it hidden, while l7a_nasos2_0 is shown.
				util.ObjectDisable( "l7a_nasos1_0" );
				util.ObjectShow( "l7a_nasos2_0" );
				util.ObjectHideMesh( "l7a_nasos1_0", "nasos2" );

				//anim
				util.ObjectSetMoveOnPath( "l7a_nasos2_0", MoveTypes.Move );
				util.ObjectSetMoveOnPath( "l7a_Water3_0", MoveTypes.Move );

				GameMap.Instance.AddScreenMessage( "inv_remove:zapchasti.png" );

				// Closes the c group opened in InvertoryItemClick: c1 and c32 are struck out, and
				// c3, c4 and c5 go through RemoveNotes rather than the RemoveNote used for b3 and
				// d3.
				util.StrikeoutNote( "c32" );
				util.StrikeoutNote( "c1" );
				util.RemoveNotes( "c3" );
				util.RemoveNotes( "c4" );
				util.RemoveNotes( "c5" );
				//Capitan "Я теперь могу заправить насос"
				util.AvatarHelp( "speak_capitan" );
			}
			else if( name == "capitan3a_me" )
				util.SayNPC( "capitan", "capitan3b" );
			else if( name == "capitan3b" )
			{
				util.StepProgress();

				// collList4 includes l7a_shadow_0 and charList4 does not. The easy-mode note
				// therefore lists all seven entities, the normal note only the six Kartina ones.
				string[] collList4 = new string[] { "l7a_shadow_0", "l7a_Kartina01_0", 
					"l7a_Kartina02_0", "l7a_Kartina03_0", "l7a_Kartina04_0", 
					"l7a_Kartina05_0", "l7a_Kartina06_0" };
				string[] charList4 = new string[] { "l7a_Kartina01_0", 
					"l7a_Kartina02_0", "l7a_Kartina03_0", "l7a_Kartina04_0", 
					"l7a_Kartina05_0", "l7a_Kartina06_0" };

				//Мне нужна картина
				util.EnableItemsToCollected( collList4 );
				util.AddSmallNote( "d1", "place_pictures" );
				util.AddSmallNote( "d2", "\n" );
				if( GameMap.Instance.EasyMode )
					util.AddSmallNoteEasyMode( "d3", "picture", collList4 );
				else
					util.AddSmallNote( "d3", "picture", charList4 );
				util.AvatarHelp( "find_pictures" );
			}
			else if( name == "KartinkiPuzzleComplete" )
			{
				util.StepProgress();

				// Attaching the shadow at a fixed offset to l7a_Peregorodka_0 before that object
				// starts its path makes the shadow follow it. If either lookup fails, the attach
				// is skipped but the mesh show and the move still run.
				HOCollected peregorodka = Entities.Instance.GetByName( "l7a_Peregorodka_0" ) as HOCollected;
				HOCollected shadow = Entities.Instance.GetByName( "l7a_shadow_0" ) as HOCollected;
				if( peregorodka != null && shadow != null )
				{
					MapObjectAttachedMapObject p = new MapObjectAttachedMapObject();
					p.MapObject = shadow;
					p.PositionOffset = new Vec3( -0.900072f, -0.2522892f, 2.374397f );
					peregorodka.Attach( p );
				}
				util.ObjectShowMesh( "l7a_shadow_0", "Picture2" );
				util.ObjectSetMoveOnPath( "l7a_Peregorodka_0", MoveTypes.Move );

				GameMap.Instance.AddScreenMessage( "inv_remove:kartinki.png" );
				util.ObjectEnable( "l7a_Sunduk-verh_0" );
				util.ObjectEnable( "l7a_Sunduk-niz_0" );

				util.StrikeoutNote( "d1" );
				util.RemoveNote( "d3" );
				//Куда-то надо положить карту
				//Сундук
				util.AddSmallNote( "e1", "find_map" );
				util.AddSmallNote( "e2", "\n" );
				util.AddSmallBlackNote( "e3", "chest", 1 );
				util.AvatarHelp( "open_chest" );
			}
			else if( name == "SundukPuzzleComplete" )
			{
				// l7a_Sunduk-verh_0 starts its path before both chest parts are disabled. The
				// sound plays only if the name resolves to an HOCollected.
				util.StepProgress();

				//anim
				util.ObjectSetMoveOnPath( "l7a_Sunduk-verh_0", MoveTypes.Move );
				HOCollected sunduk = Entities.Instance.GetByName( "l7a_Sunduk-verh_0" ) as HOCollected;
				if( sunduk != null )
					sunduk.PlaySound( "HO/Sounds/main_chest_open.ogg" );

				util.ObjectDisable( "l7a_Sunduk-verh_0" );
				util.ObjectDisable( "l7a_Sunduk-niz_0" );
				util.ObjectEnable( "l7a_Map_0" );

				//Взять карту
				util.StrikeoutNote( "e3" );
				util.AvatarHelp( "take_map" );
			}
			else if( name == "finish_level" )
			{
				util.Exec( "LevelFinished" );
			}
		}

		/// <summary>
		/// Only the "meshki" item is handled. It opens the c group of notes that
		/// NasosPuzzleComplete later closes, and enables l7a_nasos1_0 for that puzzle.
		/// </summary>
		public void InvertoryItemClick( string name )
		{
			if( name == "meshki" )
			{
				util.StepProgress();

				GameMap.Instance.AddScreenMessage( "inv_remove:bags.png" );
				util.ObjectShow( "l7a_meshki_0" );
				util.ObjectEnable( "l7a_nasos1_0" );
				util.ObjectHide( "FontanBrizgi2_0" );

				util.StrikeoutNote( "b1" );
				util.RemoveNote( "b3" );
				util.AddSmallNote( "c1", "remove_water" );
				util.AddSmallNote( "c2", "\n" );
				util.AddSmallBlackNote( "c3", "nasos", 1 );
				util.AvatarHelp( "find_nasos" );
			}
		}
	}
}
