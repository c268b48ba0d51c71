/*
 * Handles clicks on the fifteen mushrooms listed in gribs: seven muhomor, five poganka and three
 * siroejka. A counted click collects the owner, advances progress and refreshes notes i41 to i43.
 * Finishing the set enables Vedma_sc_0, strikes out note h1 and shows Question_Vedma. EasyMode and
 * normal mode use different util calls for the notes and the completion check.
 */
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class grib : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		
		public grib( GameEntities.HOCollected ownerEntity )	: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += new GameEntities.HOCollected.ClickDelegate( delegate( GameEntities.Dynamic __entity ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Click();
				}
			} );
		}
		
		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Click()
		{
			string[] gribs = new string[]{
				"muhomor01_0", 
				"muhomor02_0",
				"muhomor03_0",
				"muhomor04_0",
				"muhomor05_0",
				"muhomor06_0",
				"muhomor07_0",
				
				"poganka01_0", 
				"poganka02_0", 
				"poganka03_0",
				"poganka04_0", 
				"poganka05_0", 
				
				"siroejka01_0",
				"siroejka02_0",
				"siroejka03_0"};
				
				
			string[] muhomor = new string[]{
				"muhomor01_0", 
				"muhomor02_0",
				"muhomor03_0",
				"muhomor04_0",
				"muhomor05_0",
				"muhomor06_0",
				"muhomor07_0",
			};
			
			string[] poganka = new string[]{
				"poganka01_0", 
				"poganka02_0", 
				"poganka03_0",
				"poganka04_0", 
				"poganka05_0", 
			};
			
			string[] siroejka = new string[]{
				"siroejka01_0",
				"siroejka02_0",
				"siroejka03_0"
			};
			
			string[] exceptions = new string[] {};
			
			// In EasyMode the owner is collected without checking Enabled, and each kind is
			// checked as its own group.
			if (GameMap.Instance.EasyMode)
			{
				Owner.ObjectCollected();
				util.StepProgress();
				
				util.AddSmallNoteEasyMode("i41", "muhomor", muhomor);
				util.AddSmallNoteEasyMode("i42", "poganka", poganka);
				util.AddSmallNoteEasyMode("i43", "siroejka", siroejka);
				
				bool f1 = util.IsAllItemsCollectedEasyMode(muhomor, exceptions);
				bool f2 = util.IsAllItemsCollectedEasyMode(poganka, exceptions);
				bool f3 = util.IsAllItemsCollectedEasyMode(siroejka, exceptions);
				
				// The nested checks need all three groups complete. CollectRestObjects then
				// receives the full gribs list, not just one group.
				if (f1)
				{
					if (f2)
					{
						if (f3)
						{
							util.CollectRestObjects(gribs, true); 
							util.ObjectEnable("Vedma_sc_0");
							util.StrikeoutNote("h1");
							util.ObjectShow("Question_Vedma");
							util.AvatarHelp("speak_vedma");
						}
					}
				}
			}
			else
			{
				// Normal mode ignores clicks on a disabled owner and checks completion over the
				// single combined list.
				if (Owner.Enabled)
				{
					Owner.ObjectCollected();
					util.StepProgress();
				
					util.AddSmallNote("i41", "muhomor", muhomor);
					util.AddSmallNote("i42", "poganka", poganka);
					util.AddSmallNote("i43", "siroejka", siroejka);
					
					if ( util.IsAllItemsCollected(gribs, exceptions) )
					{
						util.ObjectEnable("Vedma_sc_0");
						util.StrikeoutNote("h1");
						util.ObjectShow("Question_Vedma");
						util.AvatarHelp("speak_vedma");
					}
				}
			}
		}
	}
}
