using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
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
	public class bbQuestion : LogicEntityObject
	{
		/// <summary>
		/// Bobbing question marker: it squashes and stretches while rising and falling above its
		/// rest pose.
		/// </summary>
		private HOCollected __ownerEntity;
		/// <summary>
		/// Phase of the bob, advanced every tick and used as the cosine argument.
		/// </summary>
		[Entity.FieldSerialize]
		public float offset;
		/// <summary>
		/// Rest position and scale captured at creation; every frame is computed from these, not
		/// from the current values.
		/// </summary>
		[Entity.FieldSerialize]
		public Vec3 origPos;
		[Entity.FieldSerialize]
		public Vec3 origScale;
		public
		bbQuestion( HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			/////////////////////////////////////////////
			// Events subscription.

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance == null )
				{
					return;
				}

				PostCreated( loaded );
			};
			ownerEntity.Render += delegate( MapObject __entity, Camera camera )
			{
				if( LogicSystemManager.Instance == null )
				{
					return;
				}

				Render( camera );
			};
			ownerEntity.Tick += delegate( Entity __entity )
			{
				if( LogicSystemManager.Instance == null )
				{
					return;
				}

				Tick();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Entity has been created
		/// </summary>
		public void PostCreated( bool loaded )
		{
			if( !loaded )
			{
				offset = 0;
				// Must be captured before any Render call changes Position and Scale.
				origPos = Owner.Position;
				origScale = Owner.Scale;
			}
			// Registers the owner for ticks so Tick keeps advancing the phase.
			Owner.AddTimer();
		}

		/// <summary>
		/// Render
		/// </summary>
		public void Render( Camera camera )
		{
			Vec3 start = new Vec3( 0, 0, 0 );
			Vec3 finiish = new Vec3( 0, 0, 0.4f );
			// Maps cos into the range 0 to 1: offset 0 gives 1, offset pi gives 0.
			float progress = ( (float)Math.Cos( offset ) + 1 ) / 2;

			Vec3 scale = Owner.Scale;
			// At progress 1, X and Y shrink to 0.75 of the rest scale and Z grows to 1.25.
			scale.X = origScale.X - origScale.X * 0.25f * progress ;
			scale.Y = origScale.Y - origScale.Y * 0.25f * progress ;
			scale.Z = origScale.Z + origScale.Z * 0.25f * progress ;
			Owner.Scale = scale;

			// Lift up to 0.4 along Z at progress 1, back to rest height at 0.
			Vec3 res = Vec3.Lerp( start, finiish, progress );
			Owner.Position = ( origPos + res );

		}

		/// <summary>
		/// Ticked
		/// </summary>
		public void Tick()
		{
			// 3.5 radians per unit of TickDelta, so one full bob takes 2*pi/3.5, about 1.8 units.
			offset += Entity.TickDelta * 3.5f;
		}
	}
}
