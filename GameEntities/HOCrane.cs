using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// A crane with a magnet, worked from the crane panel: the horizontal value turns the jib (in
	/// degrees), the vertical value lowers the hook. With the magnet on, the hook catches the
	/// nearest magnetic object within the magnet's reach and carries it until the magnet is
	/// switched off.
	/// </summary>
	public class HOCrane : HOCollected
	{
		[FieldSerialize]
		Range horizontalLimits = new Range( -90, 90 );

		[FieldSerialize]
		Range verticalLimits = new Range( 0, 10 );

		/// <summary>The length of the jib: the distance from the crane to the hook.</summary>
		[FieldSerialize]
		float jibLength = 10;

		[FieldSerialize]
		bool magneting;

		[FieldSerialize]
		float magnetReach = 1;

		[FieldSerialize]
		string magnetedObjectName = "";

		public HOCrane()
		{
		}

		public Range HorizontalLimits
		{
			get { return horizontalLimits; }
		}

		public Range VerticalLimits
		{
			get { return verticalLimits; }
		}

		public void SetHorizontalLimits( float minimum, float maximum )
		{
			horizontalLimits = new Range( minimum, maximum );
			SetHorizontalValue( HorizontalValue );
		}

		public void SetVerticalLimits( float minimum, float maximum )
		{
			verticalLimits = new Range( minimum, maximum );
			SetVerticalValue( VerticalValue );
		}

		public float GetHorizontalValue()
		{
			return HorizontalValue;
		}

		public float GetVerticalValue()
		{
			return VerticalValue;
		}

		/// <summary>Turns the jib; returns the value taken (within the limits).</summary>
		public new float SetHorizontalValue( float value )
		{
			base.SetHorizontalValue( value );
			return HorizontalValue;
		}

		/// <summary>Lowers or raises the hook; returns the value taken (within the limits).</summary>
		public new float SetVerticalValue( float value )
		{
			base.SetVerticalValue( value );
			return VerticalValue;
		}

		protected override float ClampHorizontalValue( float value )
		{
			MathFunctions.Clamp( ref value, horizontalLimits.Minimum, horizontalLimits.Maximum );
			return value;
		}

		protected override float ClampVerticalValue( float value )
		{
			MathFunctions.Clamp( ref value, verticalLimits.Minimum, verticalLimits.Maximum );
			return value;
		}

		/// <summary>The point of the hook: the end of the turned jib, lowered by the vertical value.</summary>
		Vec3 GetHookPosition()
		{
			Quat jib = Rotation * new Angles( 0, 0, HorizontalValue ).ToQuat();
			return Position + jib * Vec3.XAxis * jibLength - Vec3.ZAxis * VerticalValue;
		}

		public override Vec3 GetPosition()
		{
			return GetHookPosition();
		}

		/// <summary>Whether the magnet is on.</summary>
		public bool IsMagneting
		{
			get { return magneting; }
		}

		/// <summary>The name of the object the magnet holds; "" for none.</summary>
		public string MagnetedObjectName
		{
			get { return magnetedObjectName; }
			set { magnetedObjectName = value ?? ""; }
		}

		/// <summary>Switches the magnet on (catching what is in reach) or off (dropping what it holds).</summary>
		public void ToggleMagnit()
		{
			ToggleMagnit( magnetReach );
		}

		/// <summary>Switches the magnet with the reach given, in world units.</summary>
		public void ToggleMagnit( float reach )
		{
			magnetReach = reach;
			if( magneting )
			{
				ResetMagnetedBody();
				magneting = false;
			}
			else
			{
				magneting = true;
				Catch();
			}
		}

		/// <summary>Drops the object the magnet holds, where it is.</summary>
		public void ResetMagnetedBody()
		{
			magnetedObjectName = "";
		}

		/// <summary>Moves the held object with the hook; a magnet holding nothing catches what comes in reach.</summary>
		public void Update( float delta )
		{
			if( !magneting )
				return;
			if( magnetedObjectName == "" )
				Catch();
			MapObject held = Entities.Instance.GetByName( magnetedObjectName ) as MapObject;
			if( held != null )
				held.Position = GetHookPosition();
		}

		void Catch()
		{
			if( Map.Instance == null )
				return;
			Vec3 hook = GetHookPosition();
			HOCollected nearest = null;
			float nearestDistance = 0;
			Map.Instance.GetObjects( new Sphere( hook, magnetReach ), delegate( MapObject obj )
			{
				HOCollected collected = obj as HOCollected;
				if( collected == null || collected == this || !collected.IsMagnetic || !collected.Visible )
					return;
				float distance = ( collected.Position - hook ).Length();
				if( nearest == null || distance < nearestDistance )
				{
					nearest = collected;
					nearestDistance = distance;
				}
			} );
			if( nearest != null )
				magnetedObjectName = nearest.Name;
		}
	}
}
