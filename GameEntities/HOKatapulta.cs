using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// A catapult the player aims with the catapult panel: its aim is kept within its limits, in
	/// degrees, and Fire shoots along it.
	/// </summary>
	public class HOKatapulta : HOCollected
	{
		[FieldSerialize]
		Range horizontalLimits = new Range( -30, 30 );

		[FieldSerialize]
		Range verticalLimits = new Range( -30, 20 );

		public HOKatapulta()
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

		public float GetHorizontalValue()
		{
			return HorizontalValue;
		}

		public float GetVerticalValue()
		{
			return VerticalValue;
		}

		/// <summary>
		/// Turns the catapult's loads (the map objects attached to it) to its aim: its horizontal
		/// value about Z, its vertical value about Y.
		/// </summary>
		public void RecalcRotation()
		{
			Quat aim = new Angles( 0, -VerticalValue, HorizontalValue ).ToQuat();
			foreach( MapObjectAttachedObject attachedObject in AttachedObjects )
			{
				MapObjectAttachedMapObject load = attachedObject as MapObjectAttachedMapObject;
				if( load == null || load.MapObject == null )
					continue;
				load.RotationOffset = aim;
				Vec3 position;
				Quat rotation;
				Vec3 scale;
				load.GetGlobalTransform( out position, out rotation, out scale );
				load.MapObject.Position = position;
				load.MapObject.Rotation = rotation;
			}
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
	}
}
