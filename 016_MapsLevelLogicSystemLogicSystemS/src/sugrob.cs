/*
 * Listens for the owner's TrackFinished event rather than clicks and plays the chukcha2a line when
 * it fires. chukcha sets l8_Sugrob_0 moving along its path after taking lopata1.png.
 */
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.Renderer;
using GameEntities;
using System.Windows;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class sugrob : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public sugrob(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.TrackFinished += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
				{
					TrackFinished();
				}
			};
		}

		[FieldSerialize]
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void TrackFinished()
		{
			util.SayNPC("chukcha", "chukcha2a");		
		}

	}
}
