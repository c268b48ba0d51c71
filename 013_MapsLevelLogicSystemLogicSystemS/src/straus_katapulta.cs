/*
 * Logic for the sheep launched from the catapult, run as a status machine on its owner. At status
 * 0 the sheep is put on the catapult and moves to 1. A click at 2 (as Region_Straus triggers) arms
 * a countdown in Tick that sets 3 and calls OnClick. A click at 3 sets 4, marks the sheep on the
 * island, hides the volcano's Target particles and brings in the dragon. PostCreated records the
 * starting pose and puts the sheep back on the catapult when its status is 2 or lower.
 */
using Engine;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class straus_katapulta : LogicEntityObject
	{
        private GameEntities.HOSheep __ownerEntity;
        bool doWait = false;
        float waitTime = 1.0f;
        /// <summary>
        /// The pose fields stay null until PostCreated records them, and PutOnKatapulta restores
        /// the pose only once it is recorded.
        /// </summary>
        Vec3? _oldPosition = null;
        Quat? _oldRotation = null;

		public straus_katapulta(GameEntities.HOSheep ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				PostCreated( loaded );
			};

			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Click();
			};

			ownerEntity.Tick += delegate( Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Tick( );
			};

		}

        public new GameEntities.HOSheep Owner { get { return __ownerEntity; } }

        void PutOnKatapulta()
        {
            if (Owner.Status == 0)
            {
                HOKatapulta katapulta = (HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
                // The catapult is disabled during the attach and its earlier Enabled value is
                // restored afterwards; if no catapult is found, the flag stays true and nothing is
                // touched.
                bool katapultaEnable = true;
                if (katapulta != null)
                {
                    katapultaEnable = katapulta.Enabled;
                    katapulta.Enabled = false;
                }

                Owner.AttachToKatapulta();

                if (katapulta != null)
                    katapulta.Enabled = katapultaEnable;

                if( _oldPosition != null)
                {
                    // Writing the recorded pose back after attaching leaves the sheep where it
                    // stood when PostCreated ran.
                    Owner.Position = _oldPosition.Value;
                    Owner.Rotation = _oldRotation.Value;
                }
            }
        }

        public void PostCreated(bool loaded)
        {
            if (EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex)
                util.GlobalHelpIndex = Owner.HelpIndex;

            _oldPosition = Owner.Position;
            _oldRotation = Owner.Rotation;

            if (Owner.Status <= 2)
            {
                // Status is forced to 0 first because PutOnKatapulta acts only at 0; statuses 3
                // and 4 are left unchanged.
                Owner.Status = 0;
                PutOnKatapulta();
                // Set to 1 once put back on the catapult.
                Owner.Status = 1;
            }
        }

        public void Click()
        {
            if (Owner.Status == 0)
            {
                PutOnKatapulta();
                Owner.Status = 1;
            }
            else if (Owner.Status == 2)
                doWait = true;
            else if (Owner.Status == 3)
            {
                Owner.Status = 4;
                Owner.SheepOnIsland = true;
                util.ObjectHideParticles("l6_vulkan_0", "Target");
                util.StepProgress();
                HOCollected dragon = util.GetObject("l6_Dragon02");
                if (dragon != null)
                {
                    util.ObjectShowParticles("l6_Dragon02", "Appear");
                    dragon.Visible = true;
                    dragon.Enabled = true;
                    dragon.MoveOnPath = MoveTypes.FollowPoints;
                }
            }
        }

        public void Tick()
        {
            if (doWait && Owner.Status == 2)
            {
                // Example: with a TickDelta of 0.02, waitTime drops from 1.0 below zero after
                // about 50 ticks and is then clamped to 0.
                waitTime -= Entity.TickDelta;
                if( waitTime < 0 )
                {
                    waitTime = 0;
                    doWait = false;
                    Owner.Status = 3;
                    // Status 3 is set before OnClick so that, if OnClick leads into Click, the
                    // status-3 branch runs.
                    Owner.OnClick();
                }
            }
        }

	};
}
