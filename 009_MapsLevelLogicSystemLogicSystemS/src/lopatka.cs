/*
 * A click on an owner that is enabled and uncollected marks it collected and disabled and flies it
 * to the inventory. It then adds "lopatka_h.png" at fixed coordinates, enables Bygorok and
 * advances progress. That icon name is the cursor that bugorok's click checks for.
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
	public class lopatka : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public lopatka( HOCollected ownerEntity )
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
// The flags are set before FlyToInvertory, so a second click during the flight fails the guard.
Owner.Collected = true;
				Owner.Enabled = false;
Owner.FlyToInvertory();
GameMap.Instance.AddScreenMessage( "inv_add:lopatka_h.png, 43, 695" );
util.ObjectEnable("Bygorok");
util.StepProgress();
}
}
	}
}
