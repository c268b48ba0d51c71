// Stand-in for the engine's log: writes each message to the console's error stream.
// Fatal does not end the program: the callers go on after it.
using System;

namespace Engine
{
	public static class Log
	{
		static void Write( string level, string format, object[] args )
		{
			string text = args != null && args.Length != 0 ? string.Format( format, args ) : format;
			Console.Error.WriteLine( "{0}: {1}", level, text );
		}

		public static void Fatal( string format, params object[] args )
		{
			Write( "Fatal", format, args );
		}

		public static void Error( string format, params object[] args )
		{
			Write( "Error", format, args );
		}

		public static void Warning( string format, params object[] args )
		{
			Write( "Warning", format, args );
		}

		public static void Info( string format, params object[] args )
		{
			Write( "Info", format, args );
		}

		public static void InvisibleInfo( string format, params object[] args )
		{
			Write( "Info", format, args );
		}
	}
}
