using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// The camera rail of a level: the level window's camera stands on the curve at the map's
	/// current curve time and looks along the rotation of the curve there (the X axis of the
	/// points, Z up).
	/// </summary>
	public class MapCameraCurve : MapCurve
	{
		/// <summary>The camera's field of view on the rail, in degrees.</summary>
		[FieldSerialize]
		float fov = 60;

		public MapCameraCurve()
		{
		}

		/// <summary>The times of the first and last points; 0 to 0 without points.</summary>
		public Range GetCurveTimeRange()
		{
			if( Points.Count == 0 )
				return new Range( 0, 0 );
			return new Range( Points[ 0 ].Time, Points[ Points.Count - 1 ].Time );
		}

		/// <summary>The rotation of the curve at the time.</summary>
		public Quat CalculateCurveRotationByTime( float time )
		{
			Vec3 position;
			Quat rotation;
			Vec3 scale;
			CalculateCurvePointByTime( time, out position, out rotation, out scale );
			return rotation;
		}

		/// <summary>The camera at the time: its position, its forward and up directions and its field of view.</summary>
		public void CalculateCameraPositionByTime( float time, out Vec3 position, out Vec3 forward, out Vec3 up,
			out Degree cameraFov )
		{
			Quat rotation;
			Vec3 scale;
			CalculateCurvePointByTime( time, out position, out rotation, out scale );
			forward = rotation * Vec3.XAxis;
			up = rotation * Vec3.ZAxis;
			cameraFov = new Degree( fov );
		}
	}
}
