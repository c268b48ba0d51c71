/*
 * A click with the "lopatka_h.png" cursor on the enabled owner collects it, enables Frog01,
 * removes that icon from the inventory and advances progress. Any other click does nothing.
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
	public class bugorok : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public bugorok( HOCollected ownerEntity )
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

// Only Enabled and the cursor are checked here; the Collected flag is not tested.
if (Owner.Enabled && GameMap.Instance.IsCursor("lopatka_h.png"))
{
Owner.ObjectCollected();
util.ObjectEnable("Frog01");
GameMap.Instance.AddScreenMessage("inv_remove:lopatka_h.png");
util.StepProgress();
}}
	}
}
