/*
 * Click script used by the frogs Frog01 to Frog04. A click on an uncollected frog collects it and
 * counts how many of the four are collected. With all four, Frog00 gets status 4, Question_1 is
 * shown and the "1frogs2" note is closed. With fewer, that note's text key is updated. Separately,
 * any click on Frog02 switches stone01's servo motors, and any click on Frog03 disables Tikva04 to
 * Tikva06.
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
	public class frogs2 : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		HOCollected __ownerEntity;

		//constructor
		public frogs2( HOCollected ownerEntity )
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
Owner.ObjectCollected();

string[] frogs ={"Frog01","Frog02","Frog03","Frog04"};
int Cont = util.CollectedItemsCount(frogs);
if(Cont>=4)
{
util.ObjectSetStatus("Frog00", 4);
util.ObjectShow("Question_1");
util.ObjectEnable("Frog00");
util.AvatarHelp("speak_frog2");
util.StrikeoutNote("1frogs2");

util.RemoveNote("1frogs2");

util.Say("say_frog");
GameMap.Instance.AddScreenMessage("help_enabled");
}
else
	{
// Example: with 2 of the 4 frogs collected the key is "save_frogs7"; counts 1 to 3 give
// save_frogs6 to save_frogs8.
util.AddMiddleNote("1frogs2", "save_frogs" + (5+Cont));
}
util.StepProgress();
}

// The name checks sit outside the collection guard, so they run on every click, even for a
// disabled or already collected frog.
if (Owner.Name=="Frog02")
{
GameEntities.HOCollected stone01 = Entities.Instance.GetByName("stone01") as GameEntities.HOCollected;
if(stone01 != null)
{
Engine.PhysicsSystem.ServoMotor ServoMotorOpen = stone01.PhysicsModel.GetMotor("servoMotorOpen") as Engine.PhysicsSystem.ServoMotor;
Engine.PhysicsSystem.ServoMotor ServoMotorClose = stone01.PhysicsModel.GetMotor("servoMotorClose") as Engine.PhysicsSystem.ServoMotor;
// Both motors must be found; then the open motor is turned off and the close motor is turned on.
if(ServoMotorOpen != null && ServoMotorClose != null)
{
              ServoMotorOpen.Enabled = false;
              ServoMotorClose.Enabled = true;
}
}
}
if (Owner.Name=="Frog03")
{
util.ObjectDisable("Tikva04");
util.ObjectDisable("Tikva05");
util.ObjectDisable("Tikva06");
}
}

	}
}
