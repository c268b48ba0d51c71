/*
 * Breakable box script. A sword-cursor click on an intact box plays a sound, collects it and
 * removes its physics. Once all four Boxx_ objects count as collected, Frog05 appears at this
 * box's position. Every sword click also plays the crash animation, wakes the bodies of the
 * remaining boxes and refreshes note "1frogs3a". Without the sword, util.Say plays "need_sword".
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
	public class box : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public box( HOCollected ownerEntity )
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

string[] boxes={"Boxx_0","Boxx_1","Boxx_2","Boxx_3"};
if( GameMap.Instance.IsCursor( "sword.png" ) )
{
// Only collection and the Frog05 reveal depend on this guard. The animation, timer, progress step,
// body wake-up and note below run on every sword click.
if( Owner.Enabled && !Owner.Collected )
		{
Owner.PlaySound("HO/Sounds/kings_axe.ogg");
	Owner.ObjectCollected( 1.5f );

         Owner.DestroyPhysicsModel();
		foreach (MapObjectAttachedObject attachedObject in Owner.AttachedObjects)
		{
			MapObjectAttachedMesh mesh = attachedObject as MapObjectAttachedMesh;
			if (mesh != null)
			{
				// Each attached mesh loses its Body link to the physics model that was just
				// destroyed.
				mesh.Body = null;
			}
		}

		int Cont = util.CollectedItemsCount(boxes);
// Example: breaking the fourth box makes the count 4, so Frog05 is enabled, shown and moved to
// that box's position.
if(Cont>=4)
{
GameMap.Instance.AddScreenMessage("inv_reset");
	Vec3 pos = Owner.Position;
	util.ObjectEnable("Frog05");
	util.ObjectShow("Frog05");
	util.ObjectSetPos("Frog05", pos);	
}}
	Owner.SetAnimation("Crash", false);
   Owner.AddTimer();
util.StepProgress();
string[] box2={"Boxx_0","Boxx_1","Boxx_2","Boxx_3"};
foreach (string str in box2) 
{

GameEntities.HOCollected box_ = Entities.Instance.GetByName(str) as GameEntities.HOCollected;
if(box_!=null)
{
if(box_.PhysicsModel!=null)
{
foreach (Engine.PhysicsSystem.Body body in box_.PhysicsModel.Bodies)
{
// Waking every body lets the remaining boxes resume physical simulation after a neighbour's model
// is removed.
body.Sleeping= false;
}
}
}
}



util.AddSmallNote("1frogs3a", "Boxx_", box2);
util.AvatarHelp("save_frog");

}else{util.Say("need_sword");}
}
	}
}
