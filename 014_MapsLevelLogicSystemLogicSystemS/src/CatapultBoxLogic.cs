/*
 * Runs a box-and-catapult puzzle around the catapult named Katapulta_0. Clicking this box while
 * the catapult has Status 0 spawns a fresh box entity and attaches it to the catapult under the
 * alias Yadro. A later DoAction detaches that box and pushes its body in the direction of the
 * attachment's rotation. Tick then either reloads the catapult after a failed flight or shrinks a
 * box that a region has set to Status 2. The catapult's Status and Enabled flags are the shared
 * state: attaching sets Status 1 and Enabled true, launching sets Enabled false, and a finished
 * shrink resets Status to 0.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using Engine.Renderer;
using Engine.FileSystem;
using Engine.Utils;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class CatapultBoxLogic : LogicEntityObject
	{
		private HOCollected __ownerEntity;

		/// <summary>
		/// Serialized so the flight timer that DoAction starts survives a save and load.
		/// </summary>
		[Entity.FieldSerialize]
		public float localTime;

		public CatapultBoxLogic(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			// Each handler calls through only while a LogicSystemManager instance exists.
			ownerEntity.Click += delegate (Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};

			ownerEntity.DoAction += delegate (Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					DoAction();
			};

			ownerEntity.Tick += delegate (Entity __entity)
			{
				if (LogicSystemManager.Instance != null)
					Tick();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Enabled)
			{
				HOKatapulta katapulta = (HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
				if (katapulta != null)
				{
					// Status 0 means nothing is loaded; AttachToKatapulta sets it to 1, so repeat
					// clicks do not load again.
					if (katapulta.Status == 0)
					{
						AttachToKatapulta();

						Owner.Enabled = false;
						Owner.Collected = true;
					}
				}

				// Runs whether or not a box was loaded. TextUserData holds names separated by ';',
				// and each is enabled, e.g. "A;B" enables A and B.
				if(Owner.TextUserData != null)
				{
					string[] strs = Owner.TextUserData.Split(';');
					foreach (string str in strs)
						GameUtil.ObjectEnable(str);
				}

				string[] items = { "l7_Yashik1_0", "l7_Yashik2_0", "l7_Yashik3_0", "l7_Yashik4_0", "l7_Yashik5_0" };

				GameUtil.AddSmallNote("e2", "Box", items);
			}
		}

		public void AttachToKatapulta()
        {
			HOKatapulta katapulta = (HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
			if (katapulta != null)
            {
				// Proceeds only while the catapult is disabled; DoAction disables it on launch,
				// which is what lets Tick reload it.
				if (!katapulta.Enabled)
                {
					MapObjectAttachedMapObject chash1 = new MapObjectAttachedMapObject();
					HOCollected yadro = Entities.Instance.Create("CommonBoxKatapulta", Map.Instance) as HOCollected;

					if (chash1 != null && yadro != null)
					{
						yadro.PostCreate();

						yadro.Visible = true;
						yadro.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName("box");

						chash1.MapObject = yadro;
						chash1.Alias = "Yadro";

						chash1.DetachOnOwnerDestroy = true;
						// Places the new box 3.3 units above the catapult's origin.
						chash1.PositionOffset = new Vec3(0, 0, 3.3f);

						katapulta.Attach(chash1);

						katapulta.Enabled = true;
						katapulta.RecalcRotation();

						katapulta.Status = 1;

						Owner.Enabled = false;
						Owner.Visible = false;

						// Zeroes velocity and damping with Static briefly off, then back on, so
						// the body stays parked until DoAction frees it.
						Body model = yadro.PhysicsModel.GetBody("Box");
						if (model != null)
						{
							model.Static = false;
							model.LinearVelocity = new Vec3(0, 0, 0);
							model.LinearDamping = 0;
							model.AngularVelocity = new Vec3(0, 0, 0);
							model.AngularDamping = 0;
							model.Static = true;
						}
					}
				}
			}
		}

		public void DoAction()
        {
			Body model = Owner.PhysicsModel.GetBody("Box");

			HOKatapulta katapulta = null;
			katapulta = (HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
			if (katapulta != null)
			{
				MapObjectAttachedMapObject yadro = katapulta.GetAttachedObjectByAlias("Yadro") as MapObjectAttachedMapObject;
				if (model != null && yadro != null)
                {
					katapulta.Detach(yadro);

					Quat rot = yadro.RotationOffset;
					yadro = null;
					katapulta.Enabled = false;

					model.Static = false;
					Vec3 dir = new Vec3(0, 1, 0);
					// Rotates the axis (0,1,0) by the attachment's rotation, so the push of
					// magnitude 17000 follows the way the catapult is aimed; it acts at the body's
					// local origin.
					dir *= rot;
					model.AddForce(ForceType.GlobalAtLocalPos, 0, dir * 17000, new Vec3(0, 0, 0));

					// Status 1 starts the flight countdown that Tick checks.
					Owner.Status = 1;
					localTime = 0;

					Owner.AddTimer();
				}
			}
		}

		public void Tick()
		{
			if (Owner.Status == 1)
			{
				localTime = localTime + Entity.TickDelta;
				// A flight ends after more than 6 accumulated tick time or once the box drops
				// below Z -5; the catapult is reloaded before this box dies.
				if (localTime > 6 || Owner.Position.Z < -5)
				{
					Owner.Status = 0;

					AttachToKatapulta();

					Owner.Die();

					return;
				}
			}
			else if (Owner.Status == 2)
			{
				// Status 2 comes from the region logic, and every tick all axes lose 2.5 times
				// TickDelta. Example: from scale 1 with TickDelta 0.03, each tick takes 0.075, so
				// after 13 ticks X is 0.025 and after 14 ticks it is below 0.01.
				Vec3 scale = Owner.Scale;
				float delta = 2.5f * Entity.TickDelta;
				scale.X -= delta;
				scale.Y -= delta;
				scale.Z -= delta;
				foreach (MapObjectAttachedObject attached in Owner.AttachedObjects)
					attached.ScaleOffset = scale;
				Owner.Scale = scale;

				if(Owner.Scale.X < 0.01f)
                {
					Owner.Die();

					HOKatapulta katapulta = (HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
					if(katapulta != null)
					{
						// Resetting Status to 0 lets the next box click load the catapult again.
						katapulta.Status = 0;
					}

					testForFinish();
				}
			}
		}

		public void testForFinish()
		{
			string[] items = { "l7_Yashik1_0", "l7_Yashik2_0", "l7_Yashik3_0", "l7_Yashik4_0", "l7_Yashik5_0" };
			string[] pirats = { "Pirat_4" };

			// Succeeds only when all five box items and Pirat_4 count as collected; it then
			// switches to the main camera curve and shows Pirat_4's question marker.
			if (GameUtil.IsAllItemsCollected(items, pirats))
			{
				GameMap.Instance.AddScreenMessage("setCamera:MapCameraCurve_MainCamera");

				GameUtil.AvatarHelp("speak_pirat");
				GameUtil.ObjectShow("Question_Pirat_4");

				GameUtil.Exec("Skip hide");
			}
		}
	}
}
