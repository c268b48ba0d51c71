using System;
using System.Collections.Generic;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.SoundSystem;

namespace GameEntities
{
	/// <summary>
	/// An object of a hidden-object level that the player can click: a thing to find, a character,
	/// a machine. Its level logic reacts to Click and DoAction and keeps its step in Status. The
	/// level window picks it under the cursor while it is visible and enabled, and gives hints on
	/// the visible, enabled, not yet collected object of the highest HelpIndex.
	/// </summary>
	public class HOCollected : Dynamic
	{
		public delegate void ClickDelegate( Dynamic entity );
		public delegate void DoActionDelegate( Dynamic entity );
		public delegate void TrackFinishedDelegate( Dynamic entity );
		public delegate void AnimFinishedDelegate( Dynamic entity );

		/// <summary>Raised when the player clicks the object.</summary>
		public event ClickDelegate Click;
		/// <summary>Raised when something of the game sets the object going (doAction).</summary>
		public event DoActionDelegate DoAction;
		/// <summary>Raised when a move along the curve reaches an end of it (MoveOnPath).</summary>
		public event TrackFinishedDelegate TrackFinished;
		/// <summary>Raised when an animation played once (SetAnimation without loop) ends.</summary>
		public event AnimFinishedDelegate AnimFinished;

		/// <summary>Seconds the flight of a found object to the inventory takes.</summary>
		const float flyToInvertoryTime = 1;

		[FieldSerialize]
		int status;

		[FieldSerialize]
		bool enabled = true;

		[FieldSerialize]
		bool collected;

		[FieldSerialize]
		int helpIndex;

		[FieldSerialize]
		bool disableGlow;

		/// <summary>The cursor shown over the object (a file of HO\Cursors without its extension).</summary>
		[FieldSerialize]
		string cursorType = "Standart-Click";

		[FieldSerialize]
		string animationName = "";

		[FieldSerialize]
		bool animationLoop;

		[FieldSerialize]
		float horizontalValue;

		[FieldSerialize]
		float verticalValue;

		[FieldSerialize]
		bool isMagnetic;

		[FieldSerialize]
		float animationTime;

		[FieldSerialize]
		bool animationFinished = true;

		//the move along the curve
		[FieldSerialize]
		MapCurve mapCurve;

		[FieldSerialize]
		MoveTypes moveOnPath;

		[FieldSerialize]
		RotateTypes rotateOnPath;

		[FieldSerialize]
		float moveTime;

		/// <summary>Whether the move runs; a move once along the curve stops at its end.</summary>
		[FieldSerialize]
		bool moving;

		/// <summary>The move was just set: its first tick takes it from where it stands.</summary>
		[FieldSerialize]
		bool moveStarting;

		/// <summary>The move goes back along the curve (MoveTypes.pathsForwardAndBackward).</summary>
		[FieldSerialize]
		bool movingBack;

		/// <summary>Where the object stood at the first point of the curve, for MoveTypes.Relative.</summary>
		[FieldSerialize]
		Vec3 moveOrigin;

		[FieldSerialize]
		Vec3 oldPosition;

		//the flight to the inventory
		[FieldSerialize]
		bool flying;

		[FieldSerialize]
		float flyTime;

		[FieldSerialize]
		Vec3 flyFrom;

		//the place kept by SavePositions: the map placement until then
		[FieldSerialize]
		bool positionsSaved;

		[FieldSerialize]
		Vec3 savedPosition;

		[FieldSerialize]
		Quat savedRotation = Quat.Identity;

		bool animationEnabled = true;
		HOHelp help;

		public HOCollected()
		{
		}

		protected override void OnPostCreate( bool loaded )
		{
			base.OnPostCreate( loaded );
			if( !positionsSaved )
				SavePositions();
			oldPosition = Position;
		}

		protected override void OnTick()
		{
			base.OnTick();

			oldPosition = Position;
			if( animationEnabled )
				TickAnimation( TickDelta );
			if( flying )
				TickFlight( TickDelta );
			if( moving )
				TickMove( TickDelta );
		}

		/// <summary>The object's step in its level logic.</summary>
		public int Status
		{
			get { return status; }
			set { status = value; }
		}

		/// <summary>Whether the player can click the object.</summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>Whether the player has found the object.</summary>
		public bool Collected
		{
			get { return collected; }
			set
			{
				collected = value;
				if( collected && help != null )
				{
					help.HideHelp();
					help = null;
				}
			}
		}

		/// <summary>The hint order: the highest is hinted first; below 0 the object is never hinted.</summary>
		public int HelpIndex
		{
			get { return helpIndex; }
			set { helpIndex = value; }
		}

		/// <summary>The hint marker shown on the object, if any.</summary>
		public HOHelp Help
		{
			get { return help; }
			set { help = value; }
		}

		/// <summary>Whether the object is left out of the glow under the cursor.</summary>
		public bool DisableGlow
		{
			get { return disableGlow; }
			set { disableGlow = value; }
		}

		/// <summary>Whether a crane's magnet can lift the object.</summary>
		public bool IsMagnetic
		{
			get { return isMagnetic; }
			set { isMagnetic = value; }
		}

		/// <summary>The player clicked the object.</summary>
		public void OnClick()
		{
			if( Click != null )
				Click( this );
		}

		/// <summary>Sets the object going: its logic's DoAction runs.</summary>
		public void doAction()
		{
			if( DoAction != null )
				DoAction( this );
		}

		/// <summary>The player found the object: it is collected and leaves the scene.</summary>
		public void ObjectCollected()
		{
			Collected = true;
			Enabled = false;
			Visible = false;
		}

		/// <summary>
		/// The object is collected and fades out of the scene in the seconds given. Nothing is drawn,
		/// so it leaves at once.
		/// </summary>
		public void ObjectCollected( float fadeTime )
		{
			ObjectCollected();
		}

		/// <summary>Shows the object again (after ObjectCollected).</summary>
		public void ObjectShow()
		{
			Visible = true;
		}

		/// <summary>Shows the object again, fading in for the seconds given. Nothing is drawn, so it shows at once.</summary>
		public void ObjectShow( float fadeTime )
		{
			ObjectShow();
		}

		/// <summary>
		/// Takes away the particles of the object's leaving (ObjectCollected) before it is shown
		/// again. Nothing is drawn: no particles are made, none are left.
		/// </summary>
		public void RemoveHideParticles()
		{
		}

		/// <summary>
		/// The player found the object: it is collected at once (the notes count it) and can no
		/// longer be clicked, flies to the inventory (GameMap.InvertoryPos) and leaves the scene there.
		/// </summary>
		public void FlyToInvertory()
		{
			Collected = true;
			Enabled = false;
			flying = true;
			flyTime = 0;
			flyFrom = Position;
			AddTimer();
		}

		void TickFlight( float delta )
		{
			flyTime += delta;
			Vec3 to = GameMap.Instance != null ? GameMap.Instance.InvertoryPos : flyFrom;
			float amount = Math.Min( flyTime / flyToInvertoryTime, 1 );
			Position = Vec3.Lerp( flyFrom, to, amount );
			if( amount < 1 )
				return;

			flying = false;
			RemoveTimer();
			ObjectCollected();
		}

		/// <summary>Plays a sound at the object (a file under Data). The sound system plays nothing.</summary>
		public void PlaySound( string fileName )
		{
			SoundWorld.Instance.SoundCreate( fileName, SoundMode.Mode3D );
		}

		/// <summary>Plays a sound at the object after the seconds given. The sound system plays nothing.</summary>
		public void PlaySound( string fileName, float delay )
		{
			SoundWorld.Instance.SoundCreate( fileName, SoundMode.Mode3D );
		}

		/// <summary>Keeps the place of the object (its position and rotation) for RestorePositions.</summary>
		public void SavePositions()
		{
			savedPosition = Position;
			savedRotation = Rotation;
			positionsSaved = true;
		}

		/// <summary>Puts the object back at the place SavePositions kept (its place on the map, if it was never called).</summary>
		public void RestorePositions()
		{
			if( !positionsSaved )
				return;
			Position = savedPosition;
			Rotation = savedRotation;
			oldPosition = savedPosition;
		}

		/// <summary>The object's physics model is destroyed: it no longer collides nor falls.</summary>
		public void DestroyPhysicsModel()
		{
			if( PhysicsModel == null )
				return;
			PhysicsModel.Dispose();
			PhysicsModel = null;
		}

		/// <summary>
		/// Attaches the object to this one where it stands now: it is carried from here on at the
		/// same place and turn relative to this one.
		/// </summary>
		public void AttachAuto( HOCollected obj )
		{
			if( obj == null || obj == this )
				return;

			Quat inverse = Rotation.GetInverse();
			Vec3 offset = inverse * ( obj.Position - Position );
			Vec3 scale = Scale;
			offset = new Vec3( scale.X != 0 ? offset.X / scale.X : 0, scale.Y != 0 ? offset.Y / scale.Y : 0,
				scale.Z != 0 ? offset.Z / scale.Z : 0 );

			MapObjectAttachedMapObject attached = new MapObjectAttachedMapObject();
			attached.MapObject = obj;
			attached.Alias = obj.Name;
			attached.PositionOffset = offset;
			attached.RotationOffset = inverse * obj.Rotation;
			Attach( attached );
		}

		/// <summary>The position of the object at the tick before (it moves on each tick along its curve).</summary>
		public Vec3 OldPosition
		{
			get { return oldPosition; }
		}

		// The move along a curve

		/// <summary>The curve the object moves along (MoveOnPath).</summary>
		public MapCurve MapCurve
		{
			get { return mapCurve; }
			set { mapCurve = value; }
		}

		/// <summary>
		/// How the object moves along MapCurve; setting it starts the move from MoveTime on the next
		/// tick of the object's timer (None stops it). TrackFinished is raised at the end of the move.
		/// </summary>
		public MoveTypes MoveOnPath
		{
			get { return moveOnPath; }
			set
			{
				moveOnPath = value;
				moving = value != MoveTypes.None;
				moveStarting = moving;
			}
		}

		/// <summary>How the object turns while it moves along MapCurve.</summary>
		public RotateTypes RotateOnPath
		{
			get { return rotateOnPath; }
			set { rotateOnPath = value; }
		}

		/// <summary>The time on MapCurve where the object stands: 0 at its beginning, GetCurveMaxTime at its end.</summary>
		public float MoveTime
		{
			get { return moveTime; }
			set { moveTime = value; }
		}

		void TickMove( float delta )
		{
			float maxTime = mapCurve != null ? mapCurve.GetCurveMaxTime() : 0;

			if( moveStarting )
			{
				moveStarting = false;
				StartMove( maxTime );
			}

			bool end = false;
			switch( moveOnPath )
			{
			case MoveTypes.OnePass:
			case MoveTypes.Relative:
			case MoveTypes.fromNullToZero:
				moveTime += delta;
				end = moveTime >= maxTime;
				break;

			case MoveTypes.PathAnimDist:
				moveTime = GetTimeAfterDistance( moveTime, delta, maxTime );
				end = moveTime >= maxTime;
				break;

			case MoveTypes.Accelerated:
				if( maxTime > 0 )
				{
					//from rest, evenly faster: the time on the curve grows with the square of the time moved
					float movedTime = (float)Math.Sqrt( Math.Max( moveTime, 0 ) * maxTime ) + delta;
					moveTime = movedTime * movedTime / maxTime;
				}
				end = moveTime >= maxTime;
				break;

			case MoveTypes.BackWay:
				moveTime -= delta;
				end = moveTime <= 0;
				break;

			case MoveTypes.Loop:
				if( maxTime <= 0 )
					return;
				if( moveTime >= maxTime )
					moveTime -= maxTime;
				moveTime += delta;
				end = moveTime >= maxTime;
				break;

			case MoveTypes.pathsForwardAndBackward:
				if( maxTime <= 0 )
					return;
				if( !movingBack && moveTime >= maxTime )
					movingBack = true;
				else if( movingBack && moveTime <= 0 )
					movingBack = false;
				moveTime += movingBack ? -delta : delta;
				end = movingBack ? moveTime <= 0 : moveTime >= maxTime;
				break;
			}

			if( moveTime > maxTime )
				moveTime = maxTime;
			if( moveTime < 0 )
				moveTime = 0;

			PlaceOnCurve();

			if( !end )
				return;
			if( moveOnPath != MoveTypes.Loop && moveOnPath != MoveTypes.pathsForwardAndBackward )
				moving = false;
			if( TrackFinished != null )
				TrackFinished( this );
		}

		/// <summary>
		/// The move takes the object from where MoveTime stands. A move once forward set at the end of
		/// the curve starts again from its beginning, a move back set at the beginning from its end.
		/// </summary>
		void StartMove( float maxTime )
		{
			movingBack = false;
			switch( moveOnPath )
			{
			case MoveTypes.fromNullToZero:
				moveTime = 0;
				break;
			case MoveTypes.OnePass:
			case MoveTypes.Relative:
			case MoveTypes.PathAnimDist:
			case MoveTypes.Accelerated:
				if( moveTime >= maxTime )
					moveTime = 0;
				break;
			case MoveTypes.BackWay:
				if( moveTime <= 0 )
					moveTime = maxTime;
				break;
			}

			if( mapCurve != null )
			{
				//the object stands at the curve's point of MoveTime: the curve is moved to it
				moveOrigin = Position - ( GetCurvePosition( moveTime ) - GetCurvePosition( 0 ) );
			}
		}

		Vec3 GetCurvePosition( float time )
		{
			Vec3 position;
			Quat rotation;
			Vec3 scale;
			mapCurve.CalculateCurvePointByTime( time, out position, out rotation, out scale );
			return position;
		}

		/// <summary>Puts the object at its point of the curve at MoveTime and turns it as RotateOnPath says.</summary>
		void PlaceOnCurve()
		{
			if( mapCurve == null )
				return;

			Vec3 position;
			Quat rotation;
			Vec3 scale;
			mapCurve.CalculateCurvePointByTime( moveTime, out position, out rotation, out scale );
			if( moveOnPath == MoveTypes.Relative )
				position = moveOrigin + ( position - GetCurvePosition( 0 ) );

			Vec3 direction = position - Position;
			Position = position;

			bool back = moveOnPath == MoveTypes.BackWay || ( moveOnPath == MoveTypes.pathsForwardAndBackward && movingBack );
			switch( rotateOnPath )
			{
			case RotateTypes.FollowPath:
				if( direction.Length() > .0001f )
					Rotation = Quat.FromDirectionZAxisUp( direction.GetNormalize() );
				break;
			case RotateTypes.FollowPathAndInterpolate:
				Rotation = rotation;
				break;
			case RotateTypes.pathForwardAndBackward:
				Rotation = back ? rotation * new Angles( 0, 0, 180 ).ToQuat() : rotation;
				break;
			}
		}

		/// <summary>
		/// The time on the curve after moving delta seconds from the time at an even speed: the
		/// curve's length over its time. The points are joined by straight lines.
		/// </summary>
		float GetTimeAfterDistance( float time, float delta, float maxTime )
		{
			if( mapCurve == null || maxTime <= 0 )
				return time + delta;

			IList<MapCurvePoint> points = mapCurve.Points;
			float[] lengths = new float[ points.Count ];
			for( int n = 1; n < points.Count; n++ )
				lengths[ n ] = lengths[ n - 1 ] + ( points[ n ].Position - points[ n - 1 ].Position ).Length();
			float length = lengths[ points.Count - 1 ];
			if( length <= 0 )
				return time + delta;

			//the distance along the curve at the time
			float distance = 0;
			for( int n = 1; n < points.Count; n++ )
			{
				if( time <= points[ n - 1 ].Time )
					break;
				float segmentTime = points[ n ].Time - points[ n - 1 ].Time;
				float amount = segmentTime > 0 ? Math.Min( ( time - points[ n - 1 ].Time ) / segmentTime, 1 ) : 1;
				distance = lengths[ n - 1 ] + ( lengths[ n ] - lengths[ n - 1 ] ) * amount;
			}

			distance += length / maxTime * delta;
			if( distance >= length )
				return maxTime;
			for( int n = 1; n < points.Count; n++ )
			{
				if( distance > lengths[ n ] || lengths[ n ] <= lengths[ n - 1 ] )
					continue;
				float amount = ( distance - lengths[ n - 1 ] ) / ( lengths[ n ] - lengths[ n - 1 ] );
				return points[ n - 1 ].Time + ( points[ n ].Time - points[ n - 1 ].Time ) * amount;
			}
			return maxTime;
		}

		/// <summary>The point a hint is shown at.</summary>
		public virtual Vec3 GetPosition()
		{
			return Position;
		}

		/// <summary>The cursor file (in HO\Cursors, without its extension) shown over the object.</summary>
		public string GetCursorType()
		{
			//while an inventory item is held the cursor stays the dragging one
			if( GameMap.Instance != null && GameMap.Instance.Cursor != "none" )
				return "Move";
			return cursorType;
		}

		/// <summary>
		/// The precise test of the ray against the object (its bounds): the point where the ray
		/// enters them and its distance from the ray's origin.
		/// </summary>
		public bool OnGetEditorSelectionByRay1( Ray ray, out Vec3 position, out float distance )
		{
			position = Vec3.Zero;
			distance = 0;

			float enter;
			if( !MapBounds.RayIntersection( ray, out enter ) )
				return false;

			position = ray.GetPointOnRay( enter );
			distance = ( ray.Direction * enter ).Length();
			return true;
		}

		/// <summary>Plays the animation of the name, looped. There are no meshes: only the name is kept.</summary>
		public bool SetAnimation( string name )
		{
			return SetAnimation( name, true );
		}

		/// <summary>
		/// Plays the animation of the name, looped or once; AnimFinished is raised when an animation
		/// played once ends. There are no meshes: the animations have no length.
		/// </summary>
		public bool SetAnimation( string name, bool loop )
		{
			animationName = name ?? "";
			animationLoop = loop;
			animationTime = 0;
			animationFinished = false;
			return true;
		}

		/// <summary>
		/// Plays the animation of the name on the attached mesh of the alias, looped or once, from
		/// the time given. Returns false when the mesh has no such animation.
		/// </summary>
		public bool SetAnimation( string meshAlias, string name, bool loop, float time )
		{
			MapObjectAttachedMesh mesh = GetAttachedMeshByAlias( meshAlias );
			if( mesh == null )
				return false;

			bool found = false;
			foreach( MeshObject.AnimationState state in mesh.MeshObject.AnimationStates )
			{
				if( state.Name == name )
				{
					state.Enable = true;
					state.Loop = loop;
					state.TimePosition = time;
					found = true;
				}
				else
					state.Enable = false;
			}
			return found;
		}

		/// <summary>The seconds the object's animation has played.</summary>
		public float AnimTime
		{
			get { return animationTime; }
		}

		void TickAnimation( float delta )
		{
			if( animationName == "" )
				return;
			animationTime += delta;
			if( animationLoop || animationFinished )
				return;

			//the animations have no length: one played once ends at its first tick
			animationFinished = true;
			if( AnimFinished != null )
				AnimFinished( this );
		}

		/// <summary>Pauses (while the object glows) or resumes the object's animation.</summary>
		public void EnableAnimation( bool enable )
		{
			animationEnabled = enable;
		}

		/// <summary>The attached mesh of the alias, or null.</summary>
		public MapObjectAttachedMesh GetAttachedMeshByAlias( string alias )
		{
			foreach( MapObjectAttachedObject attachedObject in AttachedObjects )
			{
				MapObjectAttachedMesh mesh = attachedObject as MapObjectAttachedMesh;
				if( mesh != null && mesh.Alias == alias )
					return mesh;
			}
			return null;
		}

		// Aiming, for the objects the player aims and fires with a control panel

		/// <summary>The horizontal aim, in degrees.</summary>
		public float HorizontalValue
		{
			get { return horizontalValue; }
			set { SetHorizontalValue( value ); }
		}

		/// <summary>The vertical aim, in degrees.</summary>
		public float VerticalValue
		{
			get { return verticalValue; }
			set { SetVerticalValue( value ); }
		}

		public void SetHorizontalValue( float value )
		{
			horizontalValue = ClampHorizontalValue( value );
		}

		public void SetVerticalValue( float value )
		{
			verticalValue = ClampVerticalValue( value );
		}

		/// <summary>The horizontal aim the object takes for the value asked (its limits).</summary>
		protected virtual float ClampHorizontalValue( float value )
		{
			return value;
		}

		/// <summary>The vertical aim the object takes for the value asked (its limits).</summary>
		protected virtual float ClampVerticalValue( float value )
		{
			return value;
		}

		/// <summary>
		/// Fires along the aim: the first other object of the game on the line of fire is hit. The
		/// aim turns the object's forward axis by HorizontalValue (yaw) and VerticalValue (pitch).
		/// </summary>
		public virtual void Fire()
		{
			if( Map.Instance == null )
				return;

			Quat aim = Rotation * new Angles( 0, -verticalValue, horizontalValue ).ToQuat();
			Ray ray = new Ray( Position, aim * Vec3.XAxis * FireDistance );

			Dynamic target = null;
			float targetScale = 0;
			Map.Instance.GetObjects( ray, delegate( MapObject obj, float scale )
			{
				Dynamic dynamic = obj as Dynamic;
				if( dynamic == null || dynamic == this || !dynamic.Visible )
					return true;
				target = dynamic;
				targetScale = scale;
				return false;
			} );

			if( target != null )
				target.OnHitBullet( ray.GetPointOnRay( targetScale ) );
		}

		/// <summary>The reach of a shot, in world units.</summary>
		protected virtual float FireDistance
		{
			get { return 1000; }
		}
	}
}
