// Stand-in for the engine's maths types: only the members the game's files call.
using System;
using System.Globalization;
using System.Text;

namespace Engine.MathEx
{
	public static class MathFunctions
	{
		public const float PI = (float)Math.PI;

		public static void Clamp( ref float value, float min, float max )
		{
			if( value < min )
				value = min;
			if( value > max )
				value = max;
		}

		public static void Clamp( ref Radian value, Radian min, Radian max )
		{
			if( value < min )
				value = min;
			if( value > max )
				value = max;
		}

		public static float Sin( float angle )
		{
			return (float)Math.Sin( angle );
		}

		// The "16" forms were fast table versions; the plain functions are precise enough here.
		public static float Sin16( float angle )
		{
			return (float)Math.Sin( angle );
		}

		public static float Cos16( float angle )
		{
			return (float)Math.Cos( angle );
		}

		public static float DegToRad( float degrees )
		{
			return degrees * ( PI / 180.0f );
		}

		public static float Pow( float x, float y )
		{
			return (float)Math.Pow( x, y );
		}

		public static float Sqrt( float value )
		{
			return (float)Math.Sqrt( value );
		}

		/// <summary>Reads a value in degrees and returns it in radians.</summary>
		public static float InRadians( this float degrees )
		{
			return degrees * ( PI / 180.0f );
		}
	}

	/// <summary>The text form of the maths types: numbers separated by spaces, invariant culture.</summary>
	internal static class MathText
	{
		public static string Format( params float[] values )
		{
			StringBuilder builder = new StringBuilder();
			for( int n = 0; n < values.Length; n++ )
			{
				if( n != 0 )
					builder.Append( ' ' );
				builder.Append( values[ n ].ToString( CultureInfo.InvariantCulture ) );
			}
			return builder.ToString();
		}

		public static string[] Split( string text, int count, string typeName )
		{
			if( text == null )
				throw new ArgumentNullException( "text" );
			string[] parts = text.Split( new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries );
			if( parts.Length != count )
				throw new FormatException( string.Format( "Cannot parse \"{0}\" as {1}: {2} numbers are expected.", text, typeName, count ) );
			return parts;
		}

		public static float[] ParseFloats( string text, int count, string typeName )
		{
			string[] parts = Split( text, count, typeName );
			float[] result = new float[ count ];
			for( int n = 0; n < count; n++ )
				result[ n ] = float.Parse( parts[ n ], NumberStyles.Float, CultureInfo.InvariantCulture );
			return result;
		}

		public static int[] ParseInts( string text, int count, string typeName )
		{
			string[] parts = Split( text, count, typeName );
			int[] result = new int[ count ];
			for( int n = 0; n < count; n++ )
				result[ n ] = int.Parse( parts[ n ], NumberStyles.Integer, CultureInfo.InvariantCulture );
			return result;
		}
	}
}
