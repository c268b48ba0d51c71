using System;
using Engine.EntitySystem;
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
