// Stand-in for the engine's curves on the map: a curve is a map object whose points (MapCurvePoint
// entities created as its children) each carry a time; a position on the curve is found by time,
// going in a straight line from point to point.
using System;
using System.Collections.Generic;
using System.Globalization;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.MapSystem
{
	public class MapCurve : MapObject
	{
		readonly List<MapCurvePoint> points = new List<MapCurvePoint>();

		public MapCurve()
		{
		}

		/// <summary>The points of the curve, in the order of their times.</summary>
		public IList<MapCurvePoint> Points
		{
			get { return points.AsReadOnly(); }
		}

		internal void AddPoint( MapCurvePoint point )
		{
			if( !points.Contains( point ) )
				points.Add( point );
			SortPoints();
		}

		internal void RemovePoint( MapCurvePoint point )
		{
			points.Remove( point );
		}

		internal void SortPoints()
		{
			//a stable sort: points of equal time keep the order they were added in
			List<MapCurvePoint> sorted = new List<MapCurvePoint>( points );
			points.Clear();
			foreach( MapCurvePoint point in sorted )
			{
				int index = points.Count;
				while( index > 0 && points[ index - 1 ].Time > point.Time )
					index--;
				points.Insert( index, point );
			}
		}

		/// <summary>The time of the last point; 0 for a curve without points.</summary>
		public float GetCurveMaxTime()
		{
			if( points.Count == 0 )
				return 0;
			return points[ points.Count - 1 ].Time;
		}

		/// <summary>
		/// The position, rotation and scale on the curve at the time: between the two points around
		/// it, in proportion to their times; before the first point or after the last, that point's.
		/// </summary>
		public void CalculateCurvePointByTime( float time, out Vec3 position, out Quat rotation, out Vec3 scale )
		{
			if( points.Count == 0 )
			{
				position = Position;
				rotation = Rotation;
				scale = Scale;
				return;
			}
			MapCurvePoint first = points[ 0 ];
			MapCurvePoint last = points[ points.Count - 1 ];
			if( time <= first.Time )
			{
				position = first.Position;
				rotation = first.Rotation;
				scale = first.Scale;
				return;
			}
			if( time >= last.Time )
			{
				position = last.Position;
				rotation = last.Rotation;
				scale = last.Scale;
				return;
			}
			for( int n = 1; n < points.Count; n++ )
			{
				MapCurvePoint a = points[ n - 1 ];
				MapCurvePoint b = points[ n ];
				if( time > b.Time )
					continue;
				float length = b.Time - a.Time;
				float amount = length > 0 ? ( time - a.Time ) / length : 1;
				position = Vec3.Lerp( a.Position, b.Position, amount );
				rotation = Quat.Slerp( a.Rotation, b.Rotation, amount );
				scale = Vec3.Lerp( a.Scale, b.Scale, amount );
				return;
			}
			position = last.Position;
			rotation = last.Rotation;
			scale = last.Scale;
		}
	}

	/// <summary>A point of a curve: a map object created as a child of its MapCurve, with a time on it.</summary>
	public class MapCurvePoint : MapObject
	{
		float time;

		public MapCurvePoint()
		{
		}

		public float Time
		{
			get { return time; }
			set
			{
				time = value;
				MapCurve curve = Parent as MapCurve;
				if( curve != null )
					curve.SortPoints();
			}
		}

		internal override void OnCreated()
		{
			base.OnCreated();
			MapCurve curve = Parent as MapCurve;
			if( curve != null )
				curve.AddPoint( this );
		}

		internal override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			MapCurve curve = Parent as MapCurve;
			if( curve != null )
				curve.RemovePoint( this );
		}

		internal override void SaveState( TextBlock block )
		{
			base.SaveState( block );
			block.SetAttribute( "time", time.ToString( "R", CultureInfo.InvariantCulture ) );
		}

		internal override void LoadState( TextBlock block )
		{
			base.LoadState( block );
			if( block.IsAttributeExist( "time" ) )
				Time = float.Parse( block.GetAttribute( "time" ), CultureInfo.InvariantCulture );
		}
	}
}
