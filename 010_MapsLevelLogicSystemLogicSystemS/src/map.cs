/// <summary>
/// Defines a script of the 'Map' entity type.
/// </summary>
using System;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.UISystem;
using Engine.Renderer;
using Engine.MathEx;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Level script for the whole map. It advances the story as each named dialog closes, writes
	/// the header notes after creation and opens puzzles from inventory clicks.
	/// </summary>
	public class map : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private GameEntities.GameMap __ownerEntity;

		public map( GameEntities.GameMap ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			// Each handler forwards only while a LogicSystemManager instance exists.
			ownerEntity.DialogClosed += delegate( GameEntities.GameMap __entity, string name )
			{
				if( LogicSystemManager.Instance != null )
					DialogClosed( name );
			};
			
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, System.Boolean loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
			
			ownerEntity.InvertoryItemClick += delegate( GameEntities.GameMap __entity, string name )
			{
				if( LogicSystemManager.Instance != null )
					InvertoryItemClick( name );
			};

		}

		//This object entity
		public GameEntities.GameMap Owner
		{
			get { return __ownerEntity; }
		}

		//
		// event: DialogClosed: Level 3 Logic System Script
		//
		public void DialogClosed(System.String name)
		{
			
			
			// Names are compared exactly. An unknown name matches no branch and nothing happens.
			// Closing a line starts the next one, e.g. king1a_me → king1b → king1b_me … → king1f,
			// and king1f unlocks the knight.
			if(name == "king1a_me"){
				util.SayNPC("king", "king1b");
			}
			else if(name == "king1b"){
				util.Say("Surprise", "king1b_me");
			}
			else if(name == "king1b_me"){
				util.SayNPC("king", "king1c");
			}
			else if(name == "king1c"){
				util.Say("Suspicion", "king1c_me");
			}
			else if(name == "king1c_me"){
				util.SayNPC("king", "king1d");
			}
			else if(name == "king1d"){
				util.Say("king1d_me");
			}
			else if(name == "king1d_me"){
				util.SayNPC("king", "king1e");
			}
			else if(name == "king1e"){
				util.Say("king1e_me");
			}
			else if(name == "king1e_me"){
				util.SayNPC("king", "king1f");
			}
			else if(name == "king1f"){
				util.ObjectShow("Question_Knight");
				util.ObjectEnable("Ohrannik");
				util.AvatarHelp("speak_knight");
				util.AddMiddleNote("a_pirog", "pirog4");
				util.StepProgress();
			}
			
			// Each conversation is a separate if chain rather than one else chain. Every name
			// tested appears once, so at most one branch runs per call.
			if(name == "knight1a_me"){
				util.SayNPC("knight", "knight1b");
			}
			else if(name == "knight1b"){
				util.Say("Fury", "knight1b_me");
			}
			else if(name == "knight1b_me"){
				util.SayNPC("knight", "knight1c");
			}
			else if(name == "knight1c"){
				util.Say("knight1c_me");
			}
			else if(name == "knight1c_me"){
				util.SayNPC("knight", "knight1d");
			}
			else if(name == "knight1d"){
				util.Say("Smile", "knight1d_me");
			}
			else if(name == "knight1d_me"){
				// Shows the grey armour picture at the given position before the nine pieces
				// become collectable.
				GameEntities.GameMap.Instance.AddScreenMessage("pic_add:dospehi_gr.png, 34, 230");
				
				// Same nine names that dospehi.Click checks with IsAllItemsCollected; enabling
				// them lets clicks collect them.
				string[] ItemsToCollectBowl = new string[9]{ "Shield", "Sword", "Spear", "Helmet" , "Glove1" , "Glove2" , "Boot1" , "Boot2" , "Armour"  };
				util.EnableItemsToCollected(ItemsToCollectBowl);
				
				
				util.AvatarHelp("find_dospehi");
				// Note b1 is struck out by dospehi when the armour is done. b19 holds only a line
				// break.
				util.AddSmallNote("b1", "find_dospehi");
				util.AddSmallNote("b19", "\n");
				util.StepProgress();
			}
			
			if(name == "knight2a_me"){
				util.SayNPC("knight", "knight2b");
			}
			else if(name == "knight2b"){
				util.Say("Fury", "knight2b_me");
			}
			else if(name == "knight2b_me"){
				util.SayNPC("knight", "knight2c");
			}
			else if(name == "knight2c"){
				util.Say("Fury", "knight2c_me");
			}
			else if(name == "knight2c_me"){
				util.SayNPC("knight", "knight2d");
			}
			else if(name == "knight2d"){
				// Enables the horse picture, whose first click in pic_horse sets up the parts
				// search. Note b2 is struck out on PicHorsePuzzleComplete.
				util.ObjectEnable("Horse");
				util.AvatarHelp("find_horse");
				util.AddSmallNote("b2", "find_horse");
			}
			
			
			// Swaps for-horse.png, which tools adds, for small-horse.png, the item knight Status 2
			// accepts. "b3" is the leading part of the b31–b35 keys that pic_horse and tools add.
			if(name == "PicHorsePuzzleComplete"){
				GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:for-horse.png");
				GameEntities.GameMap.Instance.AddScreenMessage("inv_add:small-horse.png, 30, 637");
				util.ObjectEnable("Ohrannik");
				util.ObjectDisable("Horse");
				util.ObjectShow("Question_Knight");
				util.AvatarHelp("speak_knight");
				util.AddSmallNote("b19", "\n");
				util.StrikeoutNote("b2");
				
				util.RemoveNotes("b3");
				util.StepProgress();
			}
			
			// Follows the knight's Status 3 line and ends by unlocking the deer and its marker.
			if(name == "knight3a"){
				util.Say("Fury", "knight3a_me");
			}
			else if(name == "knight3a_me"){
				util.SayNPC("knight", "knight3b");
			}
			else if(name == "knight3b"){
				util.ObjectShow("Question_Deer");
				util.ObjectEnable("Deer");
				util.AvatarHelp("speak_deer");
				util.AddMiddleNote("a_pirog", "pirog3");
				util.StepProgress();
			}
			
			
			// The last deer line adds the recipe task notes. Their keys start with the same
			// character that StrikeoutNote("с50") and RemoveNotes("с") use, so keep them
			// identical.
			if(name == "deer1a"){
				util.Say("Surprise", "deer1a_me");
			}
			else if(name == "deer1a_me"){
				util.SayNPC("deer", "deer1b");
			}
			else if(name == "deer1b"){
				util.Say("deer1b_me");
			}
			else if(name == "deer1b_me"){
				util.SayNPC("deer", "deer1c");
			}
			else if(name == "deer1c"){
				util.ObjectEnable("Recept");
				util.AvatarHelp("find_recept");
				util.AddSmallNote("с0", "\n");
				util.AddSmallNote("с10", "find_recept");
				util.AddSmallNote("с11", "\n");
				util.AddSmallNote("с30", "find_ingridients");
				util.AddSmallNote("с31", "\n");
				util.AddSmallNote("с50", "make_cakes");
				util.AddSmallNote("с51", "\n");
				util.AddSmallNote("с70", "give_to_bear");
				util.StepProgress();
			}
			
			// The fireplace puzzle consumes the ingredients and recipe items, gives bulki.png,
			// disables Kamin and enables Bear.
			if(name == "KaminPuzzleComplete"){
				GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:ingridients.png");
				GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:resept.png");
				GameEntities.GameMap.Instance.AddScreenMessage("inv_add:bulki.png, 27, 650");
				util.ObjectEnable("Bear");
				util.ObjectDisable("Kamin");
				util.AvatarHelp("give_to_bear");
				util.StrikeoutNote("с50");
				util.StepProgress();
			}
			
			// deer2a comes from the deer's Status 1 click. It clears the recipe notes and opens
			// the picture step.
			if(name == "deer2a"){
				util.ObjectHide("Question_Deer");
				util.ObjectEnable("Pickture1");
				util.ObjectShow("Question_Pic");
				util.AvatarHelp("speak_pic");
				util.RemoveNotes("с");
				util.AddMiddleNote("a_pirog", "pirog2");
				util.StepProgress();
			}
			
			if(name == "pic1a"){
				util.Say("Scare", "pic1a_me");
			}
			else if(name == "pic1a_me"){
				util.SayNPC("picture", "pic1b");
			}
			else if(name == "pic1b"){
				util.Say("pic1b_me");
			}
			else if(name == "pic1b_me"){
				util.SayNPC("picture", "pic1c");
			}
			else if(name == "pic1c"){
				// These three names are disabled one by one by the three puzzle-complete handlers
				// below.
				string[] ItemsToCollectPicture = new string[3]{ "Molbert", "Picktures", "Fifteens" };
				util.EnableItemsToCollected(ItemsToCollectPicture);
				util.AvatarHelp("find_3puzzles");
				util.AddSmallNote("d0", "\n");
				util.AddSmallNote("d10", "puzzle_pics");
				util.AddSmallNote("d11", "\n");
				util.AddSmallNote("d30", "puzzle_molbert");
				util.AddSmallNote("d31", "\n");
				util.AddSmallNote("d50", "puzzle_15");
				util.AddSmallNote("d51", "\n");
				util.StepProgress();
			}
			
			if(name == "PicturesPuzzleComplete"){
				
				util.ObjectDisable("Picktures");
				// Each of the three handlers changes Pickture1's status by 1 and speaks pic2a only
				// when the call returns 3. This shared counter lets the puzzles finish in any
				// order.
				if(util.ObjectChangeStatus("Pickture1",1)==3){
					util.SayNPC("picture", "pic2a");
				}
				
				util.StrikeoutNote("d10");
				util.StepProgress();
			}
			
			if(name == "MolbertPuzzleComplete"){
				
				util.ObjectDisable("Molbert");
				if(util.ObjectChangeStatus("Pickture1",1)==3){
					util.SayNPC("picture", "pic2a");
				}
				
				
				util.StrikeoutNote("d30");
				util.StepProgress();
			}
			
			if(name == "FifteenPuzzleComplete"){
				
				util.ObjectDisable("Fifteens");
				if(util.ObjectChangeStatus("Pickture1",1)==3){
					util.SayNPC("picture", "pic2a");
				}
				
				util.StrikeoutNote("d50");
				util.StepProgress();
			}
			
			// Unlocks the stool and moves the middle note to pirog1. The d notes of the picture
			// step are cleared.
			if(name == "pic2a"){
				util.ObjectEnable("Taburetka");
				util.ObjectShow("Question_Taburetka");
				util.AvatarHelp("speak_stool");
				util.RemoveNotes("d");
				util.AddMiddleNote("a_pirog", "pirog1");
				util.StepProgress();
			}
			
			if(name == "stool1a_me"){
				util.SayNPC("taburetka", "stool1b");
			}
			else if(name == "stool1b"){
				// Unlocks the stone knight, whose next lines arrive here as stoneknight1a_me.
				util.ObjectEnable("Stone-Knight-1");
				util.ObjectShow("Question_StoneKnight");
				util.AvatarHelp("speak_stoneknight");
				
				util.StepProgress();
			}
			
			
			if(name == "stoneknight1a_me"){
				util.SayNPC("stoneknight", "stoneknight1b");
			}
			else if(name == "stoneknight1b"){
				util.Say("stoneknight1b_me");
			}
			else if(name == "stoneknight1b_me"){
				util.SayNPC("stoneknight", "stoneknight1c");
			}
			else if(name == "stoneknight1c"){
				// Eleven flowers are enabled. EasyMode only chooses which note variant lists them
				// under d20, and monster later removes the notes passed as "d2".
				string[] ItemsToCollectFlower = new string[11]{ "Flower01", "Flower02", "Flower03" , "Flower04", "Flower05", "Flower06" , "Flower07", "Flower08", "Flower09" , "Flower10", "Flower11" };
				util.EnableItemsToCollected(ItemsToCollectFlower);
				util.AvatarHelp("find_flowers");
				util.AddSmallNote("d0", "\n");
				util.AddSmallNote("d10", "find_flowers");
				util.AddSmallNote("d11", "\n");
				if (GameEntities.GameMap.Instance.EasyMode)
					util.AddSmallNoteEasyMode("d20", "Flower", ItemsToCollectFlower);
				else
					util.AddSmallNote("d20", "Flower", ItemsToCollectFlower);
				util.AddSmallNote("d21", "\n");
				
				util.StepProgress();
			}
			
			
			
			if(name == "stoneknight2a_me"){
				util.SayNPC("stoneknight", "stoneknight2b");
			}
			else if(name == "stoneknight2b"){
				// Eleven hearts for the second feeding. The d40 list is removed by monster through
				// "d4" when hearts.png is given.
				string[] ItemsToCollectHeart = new string[11]{ "Heart01", "Heart02", "Heart03" , "Heart04", "Heart05", "Heart06" , "Heart07", "Heart08", "Heart09" , "Heart10", "Heart11" };
				util.EnableItemsToCollected(ItemsToCollectHeart);
				util.AvatarHelp("find_hearts");
				util.AddSmallNote("d30", "find_hearts");
				util.AddSmallNote("d31", "\n");
				if (GameEntities.GameMap.Instance.EasyMode)
					util.AddSmallNoteEasyMode("d40", "Heart", ItemsToCollectHeart);
				else
					util.AddSmallNote("d40", "Heart", ItemsToCollectHeart);
				util.AddSmallNote("d41", "\n");
				
				util.StepProgress();
			}
			
			
			if(name == "stoneknight3a_me"){
				util.SayNPC("stoneknight", "stoneknight3b");
			}
			else if(name == "stoneknight3b"){
				// All eight names are enabled, but the d60 note lists only the four balalaika
				// parts.
				string[] ItemsToCollectBalalaika = new string[8]{ "Balalaika1", "Balalaika2", "Balalaika3", "Balalaika4", "Stone-Knight-2", "Stone-Knight-3", "Stone-Knight-4" , "Stone-Knight-5" };
				string[] ItemsForBalalaika = new string[4]{ "Balalaika1", "Balalaika2", "Balalaika3", "Balalaika4" };
				
				
				util.EnableItemsToCollected(ItemsToCollectBalalaika);
				util.AvatarHelp("find_balalaika");
				util.AddSmallNote("d50", "find_balalaika");
				util.AddSmallNote("d51", "\n");
				util.AddSmallNote("d60", "Balalaika", ItemsForBalalaika);
				util.AddSmallNote("d61", "\n");
				util.AddSmallNote("d70", "give_balalaika");
				util.AddSmallNote("d71", "\n");
				util.StepProgress();
			}
			
			if(name == "stoneknight4a_me"){
				util.SayNPC("stoneknight", "stoneknight4b");
			}
			else if(name == "stoneknight4b"){
				// Final stone knight line: unlocks the king and removes every d note and the
				// a_pirog middle note.
				util.ObjectEnable("King");
				util.ObjectShow("Question_King");
				util.AvatarHelp("speak_king");
				util.RemoveNotes("d");
				util.RemoveNote("a_pirog");
				util.StepProgress();
			}
			
			if(name == "king2a_me"){
				util.SayNPC("king", "king2b");
			}
			else if(name == "king2b"){
				util.Say("king2b_me");
			}
			else if(name == "king2b_me"){
				// Closing the last king line runs the LevelFinished command.
				util.Exec("LevelFinished");
			}
		}

		//
		// event: PostCreated: Level 3 Logic System Script
		//
		public void PostCreated(System.Boolean loaded)
		{
			// Returns early when serialization mode is World; otherwise the two header notes "0"
			// and "00" are added.
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
				return;
			GameEntities.GameMap.Instance.AddNote("0", LanguageManager.Instance.Translate("UI", "Find:"), util.BigSize, util.Black);
			GameEntities.GameMap.Instance.AddNote("00", LanguageManager.Instance.Translate("UI", "Line"), util.SmallSize, util.Black);
			
		}

		//
		// event: InvertoryItemClick: Level 3 Logic System Script
		//
		public void InvertoryItemClick(System.String name)
		{
			
			// The recipe item opens the easy or normal recipe dialog depending on EasyMode.
			if(name == "recept"){
				if (GameEntities.GameMap.Instance.EasyMode)
					util.Exec( "PuzzleTemplate DialogReceptEasy.gui" );
				else
					util.Exec( "PuzzleTemplate DialogRecept.gui" );
			}
			// The pic_horse inventory item runs the horse puzzle; its completion name is handled
			// in DialogClosed.
			if(name == "pic_horse"){
				util.Exec( "PicHorsePuzzle" );
			}
		}

	}
}
