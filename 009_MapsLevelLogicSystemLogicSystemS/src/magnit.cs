/*
 * A click on an owner that is enabled and uncollected sends it to the inventory as "magnit.png",
 * updates the "4archi2magnit" notes and advances progress. If an enabled HOCollected named
 * KranInit exists, the "add_magnit" help is also disabled.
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
	public class magnit : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public magnit( HOCollected ownerEntity )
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
Owner.Collected = true;
				Owner.Enabled = false;
Owner.FlyToInvertory();
GameMap.Instance.AddScreenMessage( "inv_add:magnit.png, 30, 636" );

GameEntities.HOCollected KranInit = Entities.Instance.GetByName("KranInit") as GameEntities.HOCollected;

// A KranInit that is missing or not HOCollected is treated like a disabled one, so the help stays
// as it is.
if( KranInit != null && KranInit.Enabled )
                              {GameMap.Instance.AddScreenMessage("help_disabled:add_magnit");

}

// The old note is struck out and two small notes are added after it, the first holding only a line
// break.
util.StrikeoutNote("4archi2magnit");



util.AddSmallNote("4archi2magnit2", "\n");
util.AddSmallNote("4archi2magnit3", "add_to_crane");
util.StepProgress();

}
}
	}
}
