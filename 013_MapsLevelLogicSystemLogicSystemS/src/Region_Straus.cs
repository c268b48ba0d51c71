/*
 * Reacts to objects entering a map region. When the logic system manager exists and the entering
 * object is an HOSheep, ObjectIn marks the sheep as on the island, runs its click handling, hides
 * it, disables the catapult object and advances progress.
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
	public class Region_Straus : LogicEntityObject
	{
        private Engine.MapSystem.Region __ownerEntity;

		public Region_Straus(Engine.MapSystem.Region ownerEntity)
            : base(ownerEntity)
		{
            __ownerEntity = ownerEntity;

			ownerEntity.ObjectIn += delegate( Entity __entity, Engine.MapSystem.MapObject obj )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				ObjectIn( obj );
			};
			
		}

        public new Engine.MapSystem.Region Owner { get { return __ownerEntity; } }

        public void ObjectIn(Engine.MapSystem.MapObject obj)
        {
            HOSheep sheep = obj as HOSheep;
            if (sheep != null)
            {
                util.Exec("Skip hide");
                sheep.SheepOnIsland = true;
                // Status 2 is set before OnClick is called, and in straus_katapulta.Click status 2
                // is the value that arms the timed wait counted down in Tick.
                sheep.Status = 2;
                sheep.OnClick();
                util.ObjectHide(sheep.Name);
                util.ObjectDisable("Katapulta_0");
                util.StepProgress();
            }

        }
	};
}
