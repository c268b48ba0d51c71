// Stand-in for the engine's maths types: only the members the game's files call.
using System;

namespace Engine.MathEx
{
	/// <summary>Euler angles in degrees: roll about X, pitch about Y, yaw about Z.</summary>
	public struct Angles
	{
		public float Roll;
		public float Pitch;
		public float Yaw;

		public Angles( float roll, float pitch, float yaw )
		{
			Roll = roll;
			Pitch = pitch;
			Yaw = yaw;
		}

		/// <summary>Brings each angle into the range 0 (inclusive) to 360 (exclusive).</summary>
		public void Normalize360()
		{
			Roll = Wrap360( Roll );
			Pitch = Wrap360( Pitch );
			Yaw = Wrap360( Yaw );
		}

		static float Wrap360( float angle )
		{
			angle %= 360.0f;
			if( angle < 0 )
				angle += 360.0f;
			if( angle >= 360.0f )
				angle = 0;
			return angle;
		}

		/// <summary>The rotation that applies roll first, then pitch, then yaw.</summary>
		public Quat ToQuat()
		{
			const float halfToRadians = MathFunctions.PI / 360.0f;
			float cr = (float)Math.Cos( Roll * halfToRadians ), sr = (float)Math.Sin( Roll * halfToRadians );
			float cp = (float)Math.Cos( Pitch * halfToRadians ), sp = (float)Math.Sin( Pitch * halfToRadians );
			float cy = (float)Math.Cos( Yaw * halfToRadians ), sy = (float)Math.Sin( Yaw * halfToRadians );
			return new Quat(
				sr * cp * cy - cr * sp * sy,
				cr * sp * cy + sr * cp * sy,
				cr * cp * sy - sr * sp * cy,
				cr * cp * cy + sr * sp * sy );
		}

		public override string ToString()
		{
			return MathText.Format( Roll, Pitch, Yaw );
		}
	}
}
