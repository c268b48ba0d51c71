/*
 * A click on an owner that is enabled and not yet collected collects it, enables Frog04 and
 * advances progress once.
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
	public class bochka : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public bochka( HOCollected ownerEntity )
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

// Clicks on a disabled owner or one already marked collected do nothing.
if( Owner.Enabled && !Owner.Collected )
		{
Owner.ObjectCollected();
util.ObjectEnable("Frog04");
util.StepProgress();
}

}
	}
}
