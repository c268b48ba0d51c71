using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;

namespace GameEntities
{
	/// <summary>
	/// A helicopter crane worked from its panel: once activated, the buttons fly it left, right, up
	/// and down; it picks up the object under its hook and sets it down somewhere else. Setting a
	/// load down sets the helicopter going (DoAction), for its level logic.
	/// </summary>
	public class HOKranVertolet : HOCollected
	{
		public enum KranVertoletMove
		{
			Undefined,
			MoveBottom,
			MoveTop,
			MoveLeft,
			MoveRight,
		}

		/// <summary>Flying speed, in world units a second.</summary>
		[FieldSerialize]
		float speed = 2;

		/// <summary>The length of the rope: the hook hangs this far under the helicopter.</summary>
		[FieldSerialize]
		float ropeLength = 2;

		/// <summary>The distance from the hook at which a load is picked up.</summary>
		[FieldSerialize]
		float hookReach = 1;

		[FieldSerialize]
		bool active;

		[FieldSerialize]
		string loadName = "";

		bool moveInProgress;
		float activationTime;

		public HOKranVertolet()
		{
		}

		/// <summary>Whether a panel button is held and the helicopter is flying.</summary>
		public bool MoveInProgress
		{
			get { return moveInProgress; }
			set { moveInProgress = value; }
		}

		/// <summary>The seconds the panel takes to hand over the control (the camera's flight to the helicopter).</summary>
		public float ActivationTime
		{
			get { return activationTime; }
			set { activationTime = value; }
		}

		/// <summary>
		/// Hands the helicopter to the panel (true) or takes it back (false). An enabled helicopter
		/// can be activated; it cannot be given back while it is flying. Returns whether it was done.
		/// </summary>
		public bool Activate( bool activate )
		{
			if( activate )
			{
				if( !Enabled || active )
					return false;
				active = true;
				return true;
			}

			if( !active || moveInProgress )
				return false;
			active = false;
			return true;
		}

		/// <summary>
		/// Picks up (true) the object under the hook, or sets the load down (false). Returns whether
		/// something was picked up or set down.
		/// </summary>
		public bool TryAttach( bool attach )
		{
			if( attach )
			{
				if( loadName != "" )
					return false;
				HOCollected load = FindLoad();
				if( load == null )
					return false;
				loadName = load.Name;
				return true;
			}

			if( loadName == "" )
				return false;
			MapObject carried = Entities.Instance.GetByName( loadName ) as MapObject;
			if( carried != null )
				carried.Position = GetPosition();
			loadName = "";
			doAction();
			return true;
		}

		/// <summary>
		/// Flies delta seconds the way asked, carrying the load. Returns the scene node under the hook
		/// to highlight; nothing is drawn, so there is none.
		/// </summary>
		public SceneNode Move( KranVertoletMove move, float delta )
		{
			Vec3 direction = Vec3.Zero;
			switch( move )
			{
			case KranVertoletMove.MoveBottom:
				direction = -Vec3.ZAxis;
				break;
			case KranVertoletMove.MoveTop:
				direction = Vec3.ZAxis;
				break;
			case KranVertoletMove.MoveLeft:
				direction = Rotation * new Vec3( 0, 1, 0 );
				break;
			case KranVertoletMove.MoveRight:
				direction = Rotation * new Vec3( 0, -1, 0 );
				break;
			}
			Position = Position + direction * ( speed * delta );

			if( loadName != "" )
			{
				MapObject load = Entities.Instance.GetByName( loadName ) as MapObject;
				if( load != null )
					load.Position = GetPosition();
			}
			return null;
		}

		/// <summary>
		/// The player skipped the helicopter's task at the step given: the load, if any, is set down
		/// where it hangs, the panel lets the helicopter go, and it is set going (DoAction) as when
		/// a load is set down.
		/// </summary>
		public void Skip( int step )
		{
			if( loadName != "" )
			{
				MapObject carried = Entities.Instance.GetByName( loadName ) as MapObject;
				if( carried != null )
					carried.Position = GetPosition();
				loadName = "";
			}
			moveInProgress = false;
			active = false;
			doAction();
		}

		/// <summary>The point of the hook, under the helicopter.</summary>
		public override Vec3 GetPosition()
		{
			return Position - Vec3.ZAxis * ropeLength;
		}

		HOCollected FindLoad()
		{
			if( Map.Instance == null )
				return null;
			Vec3 hook = GetPosition();
			HOCollected nearest = null;
			float nearestDistance = 0;
			Map.Instance.GetObjects( new Sphere( hook, hookReach ), delegate( MapObject obj )
			{
				HOCollected collected = obj as HOCollected;
				if( collected == null || collected == this || !collected.Visible || !collected.Enabled )
					return;
				float distance = ( collected.Position - hook ).Length();
				if( nearest == null || distance < nearestDistance )
				{
					nearest = collected;
					nearestDistance = distance;
				}
			} );
			return nearest;
		}
	}
}
