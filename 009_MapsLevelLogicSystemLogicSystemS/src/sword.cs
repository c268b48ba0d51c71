/*
 * A click on an owner that is enabled and uncollected marks it collected and disabled and flies it
 * to the inventory. It adds the "sword.png" icon that the box and akula scripts test as the
 * cursor. It then shows the "break_boxes" helper, advances progress and strikes out note
 * "1frogs3b" through GameMap rather than util.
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
	public class sword : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public sword( HOCollected ownerEntity )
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

if (Owner.Enabled && !Owner.Collected)
{Owner.Collected = true;
Owner.Enabled = false;
Owner.FlyToInvertory();
GameMap.Instance.AddScreenMessage( "inv_add:sword.png, 13, 605" );

util.AvatarHelp("break_boxes");
util.StepProgress();
GameMap.Instance.StrikeoutNote("1frogs3b");
}}
	}
}
