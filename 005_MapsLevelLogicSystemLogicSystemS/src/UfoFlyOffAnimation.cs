using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// 
	/// Type files of this project define a single game logic module.
	/// 
	/// You can define several LogicEntityObjects in order to link objects of this module with other entities.
	/// 
	/// Attach objects to entities via maped.
	/// 
	/// The instances of this module will be created in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be created
	///	
	/// The instances of this module will be deleted in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be deleted
	///		
	/// </summary>
	public class UfoFlyOffAnimation : LogicEntityObject
	{
		/// <summary>
		/// Hides the saucer once its fly-off animation ends.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		UfoFlyOffAnimation( HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			/////////////////////////////////////////////
			// Events subscription.

			ownerEntity.AnimFinished += delegate( Dynamic __entity )
			{
				// Skip the handler when no logic system manager exists, so the saucer stays
				// visible.
				if( LogicSystemManager.Instance == null )
				{
					return;
				}

				AnimFinished();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Animation finished
		/// </summary>
		public void AnimFinished()
		{
			// Only visibility changes here; the entity itself is not deleted.
			Owner.Visible = false;
			GameMap.Instance.AddScreenMessage( "ttteeessstttttttttttt" );
		}
	}
}
