/*
 * Opens and closes a chest through the "chest_open" and "chest_close" servo motors of the owner's
 * physics model. Each click flips between the two. Click flips the serialized open flag, starts or
 * stops the owner's timer and resets time on opening. Tick, driven by the owner's Tick event, adds
 * TickDelta to time only while open and closes the chest by the same steps once time passes 3.
 */
using GameEntities;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;

using Engine.PhysicsSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Defines a logic system class.
	/// </summary>
	public class chest : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public HOCollected Owner { get { return __ownerEntity; } }

		/// <summary>
		/// Time since the last opening, reset to 0 by Click; FieldSerialize keeps it, and open,
		/// with the object's saved state.
		/// </summary>
		[FieldSerialize]
		public float time;

		[FieldSerialize]
		public bool open;

		#region logic

		/// <summary>
		/// Constructor to created an instance the class.
		/// </summary>
		public chest(HOCollected ownerEntity)
			: base(ownerEntity)
		{

			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				//LogicSystemManager.Instance == null when game turned off
				if (LogicSystemManager.Instance == null)
					return;

				Click();
			};

			ownerEntity.Tick += delegate(Entity __entity)
			{
				//LogicSystemManager.Instance == null when game turned off
				if (LogicSystemManager.Instance == null)
					return;

				Tick();
			};
		}


		public void Click()
		{
			ServoMotor open_motor = Owner.PhysicsModel.GetMotor("chest_open") as ServoMotor;
			ServoMotor close_motor = Owner.PhysicsModel.GetMotor("chest_close") as ServoMotor;

			// If either motor name is absent from the physics model, clicks change nothing, not
			// even the open flag.
			if (open_motor != null && close_motor != null)
			{
				if (!open)
				{
					open_motor.Enabled = true;
					close_motor.Enabled = false;
					open = !open;
					Owner.AddTimer();
					time = 0;
					Owner.PlaySound("HO/Sounds/main_chest_open.ogg");
				}
				else
				{
					close_motor.Enabled = true;
					open_motor.Enabled = false;
					open = !open;
					Owner.RemoveTimer();
					Owner.PlaySound("HO/Sounds/main_chest_close.ogg");
				}
			}
		}

		public void Tick()
		{
			if (open)
			{
				time = time + Entity.TickDelta;
				// Strictly greater than 3: with a tick delta of 0.05, about the 61st tick after
				// opening pushes time past 3 and closes the chest.
				if (time > 3)
				{
					// This branch needs open to be true, and Click sets it only after finding both
					// motors.
					ServoMotor open_motor = Owner.PhysicsModel.GetMotor("chest_open") as ServoMotor;
					ServoMotor close_motor = Owner.PhysicsModel.GetMotor("chest_close") as ServoMotor;

					close_motor.Enabled = true;
					open_motor.Enabled = false;
					open = !open;
					Owner.RemoveTimer();

					Owner.PlaySound("HO/Sounds/main_chest_close.ogg");
				}
			}
		}
		#endregion
	}
}
