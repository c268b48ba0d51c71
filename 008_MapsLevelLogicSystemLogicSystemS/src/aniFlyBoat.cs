/*
 * Moves a collected object along two map curves and runs its animations. The constructor routes
 * the owner's track-finished, creation, tick and action events to the methods below, each only
 * while a LogicSystemManager instance exists. PostCreated hides the object. DoAction starts the
 * looping Fly animation, which gives Tick a non-null state to advance. TrackFinished swaps the
 * first curve for the second.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MathEx;
using Engine.MapSystem;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
    public class aniFlyBoat : LogicEntityObject
    {
        HOCollected __ownerEntity;
        MeshObject.AnimationState currentAnimationState;
        /// <summary>
        /// Seconds of tick time that have built up since the state was set or since Jump last
        /// ended.
        /// </summary>
        float localTime;

        public aniFlyBoat(HOCollected ownerEntity)
            : base(ownerEntity)
        {
            __ownerEntity = ownerEntity;
            ownerEntity.TrackFinished += delegate(Dynamic __entity)
            {
                if (LogicSystemManager.Instance != null)
                    TrackFinished();
            };
            ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
            {
                if (LogicSystemManager.Instance != null)
                    PostCreated(loaded);
            };
            ownerEntity.Tick += delegate(Entity __entity)
            {
                if (LogicSystemManager.Instance != null)
                    Tick();
            };
            ownerEntity.DoAction += delegate(Dynamic __entity)
            {
                if (LogicSystemManager.Instance != null)
                    DoAction();
            };
        }

        public HOCollected Owner
        {
            get { return __ownerEntity; }
        }

        public void TrackFinished()
        {
            // Only the end of MapCurve_Boat0 causes the switch. On MapCurve_Boat1 the name test
            // fails, so reaching the end of that curve changes nothing here.
            if (Owner.MapCurve.Name == "MapCurve_Boat0")
            {
                Owner.MapCurve = Entities.Instance.GetByName("MapCurve_Boat1") as MapCurve;
                Owner.MoveOnPath = MoveTypes.pathsForwardAndBackward;
                Owner.RotateOnPath = RotateTypes.pathForwardAndBackward;
                // Setting MoveTime back to zero starts the new curve from its beginning.
                Owner.MoveTime = 0;
            }
        }

        public void PostCreated(bool loaded)
        {
            Owner.Visible = false;
        }

        public void Tick()
        {
            if (currentAnimationState != null)
            {
                currentAnimationState.AddTime(Entity.TickDelta);
                localTime += Entity.TickDelta;
                // Once Idle has run past 10 seconds, Next(20) returns 1 about once in 20 ticks, so
                // the jump starts at a random later tick.
                if (currentAnimationState.Name == "Idle" && localTime > 10 && World.Instance.Random.Next(20) == 1)
                {
                    currentAnimationState = util.SetAnimation(Owner.Name, "Jump", false);
                    currentAnimationState.TimePosition = 0;
                }
                // When the non-looping Jump ends, the state goes back to looping Idle and the
                // 10-second wait starts again.
                if (currentAnimationState.HasEnded() && currentAnimationState.Name == "Jump")
                {
                    currentAnimationState = util.SetAnimation(Owner.Name, "Idle", true);
                    currentAnimationState.TimePosition = 0;
                    localTime = 0;
                }

            }
        }

        public void DoAction()
        {
            currentAnimationState = util.SetAnimation("CommonFlyBoat", "Fly", true);
        }


    }
}
