/*
 * Entry point: runs the application only if creation succeeds.
 */
using System;
using Engine;

namespace Game
{
	static class Program
	{
		[STAThread]
		static void Main( string[] args )
		{
			GameEngineApp app = new GameEngineApp();
			if( app.Create() )
				app.Run();
		}
	}
}
