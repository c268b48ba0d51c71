/*
 * Spins the owner about one axis on every tick. The field rot accumulates minus TickDelta each
 * tick, and the orientation is rebuilt from Angles(0, 0, -rot). As a result the angle grows by one
 * unit per second of game time.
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
	public class background : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public background( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Tick += delegate( Entity __entity ) { if( LogicSystemManager.Instance != null ) { Tick(); } }; 
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}
		public float rot;

				 public void Tick()
			  {

				  //rotate			  
				  if( Entity.TickDelta < .05f )
								  {
			                         rot -= 1f * Entity.TickDelta;                        
			                         Owner.Rotation = new Angles( 0, 0, -rot ).ToQuat();
								  }

			  }
	}
}
