/*
 * Makes the billboards attached to its owner bob and squash. PostCreated resets the phase and base
 * position and scale, adds a timer and moves every attached billboard to render queue group
 * Queue8. Tick advances the phase offset, and Render turns it into a 0..1 step. That step shrinks
 * X and Y by up to 25%, grows Z by up to 25% and lifts the billboard by up to 0.4 on Z. The three
 * fields are marked for serialization with the entity.
 */
using System;
using GameEntities;
using Engine.MapSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class bbQuestion : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private GameEntities.HOCollected __ownerEntity;
		public bbQuestion( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Tick += new Engine.EntitySystem.Entity.TickDelegate( delegate( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Tick();
				}
			} );
			ownerEntity.Render += new Engine.MapSystem.MapObject.RenderDelegate( delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Render( camera );
				}
			} );
			ownerEntity.PostCreated += new Engine.EntitySystem.Entity.PostCreateDelegate( delegate( Engine.EntitySystem.Entity __entity, System.Boolean loadedFromMap )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					PostCreated( loadedFromMap );
				}
			} );
		}

		public GameEntities.HOCollected Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		/// <summary>
		/// Phase angle fed to Math.Cos; it only grows and is never wrapped.
		/// </summary>
		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public float offset;

		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public Engine.MathEx.Vec3 origPos;

		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public Engine.MathEx.Vec3 origScale;

		public void Tick(  )
		{
			// At 3.5 per unit of TickDelta, one full cycle of 2π takes about 1.8 units.
			offset += Engine.EntitySystem.Entity.TickDelta * 3.500000f;
		}

		// движение
		public void Render( Engine.Renderer.Camera camera )
		{
			// Each attached billboard gets the same offsets, and other attached object types are
			// skipped.
			foreach( Engine.MapSystem.MapObjectAttachedObject inam in Owner.AttachedObjects )
			{
				Engine.MapSystem.MapObjectAttachedBillboard model = inam as Engine.MapSystem.MapObjectAttachedBillboard;
				if( model != null )
				{
					Engine.MathEx.Vec3 startPos = new Engine.MathEx.Vec3( 0.000000f, 0.000000f, 0.000000f );
					Engine.MathEx.Vec3 endPos = new Engine.MathEx.Vec3( 0.000000f, 0.000000f, 0.400000f );
					Engine.MathEx.Vec3 newPos;
					float step;
					// (cos+1)/2 maps the phase to the range 0..1. Offset 0 gives step 1: scale
					// (0.75, 0.75, 1.25) with a 0.4 rise. Offset π gives step 0: the original
					// scale and position.
					step = ( ( float )Math.Cos( ( double )offset ) + 1 ) / 2;
					model.ScaleOffset = new Engine.MathEx.Vec3( origScale.X - ( origScale.X * 0.25f * step ), origScale.Y - ( origScale.Y * 0.25f * step ), origScale.Z + ( origScale.Z * 0.25f * step ) );
					newPos = Engine.MathEx.Vec3.Lerp( startPos, endPos, step );
					model.PositionOffset = origPos + newPos;
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			// параметры для анимашки
			offset = 0.000000f;
			origPos = new Engine.MathEx.Vec3( 0.000000f, 0.000000f, 0.000000f );
			origScale = new Engine.MathEx.Vec3( 1.000000f, 1.000000f, 1.000000f );
			// The timer is added here, presumably so that Tick keeps advancing offset.
			Owner.AddTimer(  );
			// если это анимка квестового значка, то отображаем ее всегда поверх
			foreach( Engine.MapSystem.MapObjectAttachedObject inam in Owner.AttachedObjects )
			{
				Engine.MapSystem.MapObjectAttachedBillboard model = inam as Engine.MapSystem.MapObjectAttachedBillboard;
				if( model != null )
				{
					model.RenderQueueGroup = Engine.Renderer.RenderQueueGroups.Queue8;
				}
			}
		}
	}
}
