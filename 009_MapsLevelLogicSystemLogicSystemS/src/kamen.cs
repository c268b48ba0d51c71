/*
 * Stone pickup for Kamen01 to Kamen07. The clicked stone is marked collected and disabled and
 * flies to the inventory. The number of collected stones then selects fixed screen coordinates for
 * another "stone.png" icon. In easy mode the fourth stone also collects the rest at once; in
 * normal mode the seventh stone triggers the "drop_stones" hint. Every pickup ends by refreshing
 * note "2stones", using the easy-mode variant when that mode is on.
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
	public class kamen : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public kamen( HOCollected ownerEntity )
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

if( Owner.Enabled && !Owner.Collected )
		{
// Collected and Enabled change before the count below, and the guard rejects repeat clicks during
// the flight.
Owner.Collected = true;
                       Owner.Enabled = false;
Owner.FlyToInvertory();

string[] kamen={"Kamen01","Kamen02","Kamen03","Kamen04","Kamen05","Kamen06","Kamen07"};
int Cont = util.CollectedItemsCount(kamen);
util.StepProgress();
// Each count from 1 to 7 picks its own icon position; any other count adds no icon.
switch (Cont)
{
case 1:
{
GameMap.Instance.AddScreenMessage( "inv_add:stone.png, 49, 719" );
break;
}

case 2:
{
GameMap.Instance.AddScreenMessage( "inv_add:stone.png, 88, 720" );
break;
}
case 3:
{GameMap.Instance.AddScreenMessage( "inv_add:stone.png, 70, 690" );
break;}
case 4:
{
GameMap.Instance.AddScreenMessage( "inv_add:stone.png, 106, 690" );
	// In easy mode four stones are enough: the remaining stones go to CollectRestObjects, the hint
	// is shown and all seven names are passed to ObjectsDisable.
	if( GameMap.Instance.EasyMode )
		{
                        util.CollectRestObjects(kamen,true);
                        util.AvatarHelp("drop_stones");
	            GameMap.Instance.AddScreenMessage("help_disabled:drop_stones");
                        util.ObjectsDisable(kamen);
		}
break;}

case 5:
{GameMap.Instance.AddScreenMessage( "inv_add:stone.png, 90, 661" );
break;}
case 6:
{GameMap.Instance.AddScreenMessage( "inv_add:stone.png, 125, 660" );
break;}
case 7:
{GameMap.Instance.AddScreenMessage( "inv_add:stone.png, 107, 631" );
util.AvatarHelp("drop_stones");
 GameMap.Instance.AddScreenMessage("help_disabled:drop_stones");
break;}


}

string[] kamen2={"Kamen01","Kamen02","Kamen03","Kamen04","Kamen05","Kamen06","Kamen07"};
if( GameMap.Instance.EasyMode )
		{
util.AddSmallNoteEasyMode("2stones", "Kamen", kamen2);}
else{
util.AddSmallNote("2stones", "Kamen", kamen2);}
}
}
	}
}
