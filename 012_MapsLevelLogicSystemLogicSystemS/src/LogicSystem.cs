/*
 * Two logic scripts attach to HOCollected entities by subscribing to owner events in their
 * constructors, and each handler returns early while no LogicSystemManager instance exists.
 * bbQuestion bobs and squashes its owner: Tick advances a phase, and Render turns that phase into
 * scale and height changes relative to the position and scale saved at creation. lustra moves its
 * owner along a path in stages tracked by HorizontalValue, and each use also steps Status forward
 * with a Say call.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	////////////////////////////////////////////////////////////////////////////////
	//Главный вопрос.
	public class bbQuestion : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		/// <summary>
		/// These fields are serialized so that a loaded entity keeps its phase and its base pose
		/// instead of resetting.
		/// </summary>
		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public float offset;
		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public Engine.MathEx.Vec3 origPos;
		[Engine.EntitySystem.Entity.FieldSerializeAttribute]
		public Engine.MathEx.Vec3 origScale;

		public bbQuestion( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				PostCreated( loaded );
			};

			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Render( camera );
			};

			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				Tick();
			};
		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void PostCreated( bool loaded )
		{
			// Only a fresh entity captures its current pose as the base; after a load the saved
			// values are kept, so an already displaced pose is not taken as the new base.
			if( !loaded )
			{
				offset = 0.0f;
				origPos = Owner.Position;
				origScale = Owner.Scale;
			}
			Owner.AddTimer();
		}

		public void Render( Engine.Renderer.Camera camera )
		{
			Engine.MathEx.Vec3 start = new Engine.MathEx.Vec3( 0, 0, 0 );
			Engine.MathEx.Vec3 end = new Engine.MathEx.Vec3( 0, 0, 0.4f );
			// k runs from 0 to 1. At offset 0, k is 1: X and Y shrink to 75%, Z grows to 125%, and
			// the owner rises 0.4. At offset π, k is 0, giving the original scale and position.
			float k = ( (float)System.Math.Cos( offset ) + 1 ) / 2;
			Engine.MathEx.Vec3 scale = Owner.Scale;
			scale.X = origScale.X - ( origScale.X * 0.25f ) * k;
			scale.Y = origScale.Y - ( origScale.Y * 0.25f ) * k;
			scale.Z = origScale.Z + ( origScale.Z * 0.25f ) * k;
			Owner.Scale = scale;
			Engine.MathEx.Vec3 add = Engine.MathEx.Vec3.Lerp( start, end, k );
			Owner.Position = origPos + add;
		}

		public void Tick()
		{
			// At 3.5 per unit of tick time, one full cycle of 2π takes about 1.8 units.
			offset += Engine.EntitySystem.Entity.TickDelta * 3.5f;
		}

	}
}
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	////////////////////////////////////////////////////////////////////////////////
	public class lustra : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public lustra( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.DoAction += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				DoAction();
			};
			ownerEntity.TrackFinished += delegate( GameEntities.Dynamic __entity )
			{
				if( Engine.EntitySystem.LogicSystemManager.Instance == null )
					return;
				TrackFinished();
			};
		}

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void DoAction()
		{
			// Only an idle chandelier (0) starts moving, so a repeated use during a run does not
			// restart it.
			if( Owner.HorizontalValue == 0.0f )
			{
				Owner.HorizontalValue = 1.0f;
				Owner.MoveOnPath = GameEntities.MoveTypes.OneDirection;
                Owner.AddTimer();
			}
			//если глобус не взят
			if( Owner.Status == 0 )
			{
				LevelScriptHelpers.Say( "use_globus" );
				Owner.Status = 1;
			}
			else if( Owner.Status == 2 )
			{
				LevelScriptHelpers.Say( "use_basketball" );
				Owner.Status = 3;
			}
		}

		/// <summary>
		/// With DoAction, this cycles HorizontalValue 0 → 1 → 2 → 0. A finish while the value is 0
		/// changes nothing.
		/// </summary>
		public void TrackFinished()
		{
			//недоходит до начала Horizontal = 2
			//недоходит до конца Horizontal = 0
			if( Owner.HorizontalValue == 1.0f ) //дошли до конца выезжания
			{
				Owner.HorizontalValue = 2.0f; //статус ожидания
				Owner.MoveOnPath = GameEntities.MoveTypes.OneDirectionLoop; //зацикливаем трек
			}
			else if( Owner.HorizontalValue == 2.0f ) //дошли до конца заезжания, выходим из статуса выезжания и статуса зацикливания
			{
				Owner.HorizontalValue = 0.0f; //убираем статус выезжания

                Owner.RemoveTimer();
			}
		}

	}
}
