using System;
using System.Collections.Generic;
using Engine;

namespace GameCommon
{
	/// <summary>
	/// The game's command console: named commands that the game's windows register, run by a
	/// command line "Name arguments" (the level scripts' Exec, the level window's "wnd:" messages).
	/// </summary>
	public class EngineConsole
	{
		static EngineConsole instance;

		public class Command
		{
			public delegate void Method( string arguments );

			string name;
			Method handler;
			string description;

			internal Command( string name, Method handler, string description )
			{
				this.name = name;
				this.handler = handler;
				this.description = description;
			}

			internal string Name
			{
				get { return name; }
			}

			internal string Description
			{
				get { return description; }
			}

			internal Method Handler
			{
				get { return handler; }
			}
		}

		Dictionary<string, Command> commands = new Dictionary<string, Command>( StringComparer.OrdinalIgnoreCase );

		public static EngineConsole Instance
		{
			get
			{
				if( instance == null )
					instance = new EngineConsole();
				return instance;
			}
		}

		public void AddCommand( string name, Command.Method handler )
		{
			AddCommand( name, handler, "" );
		}

		/// <summary>Registers a command; a command of the same name already there is kept.</summary>
		public void AddCommand( string name, Command.Method handler, string description )
		{
			if( string.IsNullOrEmpty( name ) || handler == null )
				return;
			if( commands.ContainsKey( name ) )
			{
				Print( string.Format( "Command \"{0}\" is already defined.", name ) );
				return;
			}
			commands[ name ] = new Command( name, handler, description ?? "" );
		}

		public void RemoveCommand( string name )
		{
			if( name != null )
				commands.Remove( name );
		}

		/// <summary>
		/// Runs a command line: the first word names the command (in any case), the rest of the line,
		/// trimmed, is handed to it. "Delay 2 Statistics" runs Delay with "2 Statistics".
		/// </summary>
		public void ExecuteString( string line )
		{
			if( line == null )
				return;
			line = line.Trim();
			if( line == "" )
				return;

			string name = line;
			string arguments = "";
			int space = line.IndexOfAny( new char[] { ' ', '\t' } );
			if( space != -1 )
			{
				name = line.Substring( 0, space );
				arguments = line.Substring( space + 1 ).Trim();
			}

			Command command;
			if( !commands.TryGetValue( name, out command ) )
			{
				Print( string.Format( "Unknown command \"{0}\".", name ) );
				return;
			}
			command.Handler( arguments );
		}

		/// <summary>Writes a line to the console's output (the log).</summary>
		public void Print( string text )
		{
			Log.Info( "Console: {0}", text );
		}
	}
}
