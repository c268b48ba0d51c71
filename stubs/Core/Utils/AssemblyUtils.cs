// Stand-in for the engine's assembly loader: a file name is found in the engine's Bin folder.
using System.IO;
using System.Reflection;
using Engine.FileSystem;

namespace Engine.Utils
{
	public static class AssemblyUtils
	{
		public static Assembly LoadAssemblyByRealFileName( string fileName )
		{
			string path = Path.IsPathRooted( fileName ) ? fileName :
				Path.Combine( VirtualFileSystem.ExecutableDirectoryPath, fileName );
			return Assembly.LoadFrom( path );
		}
	}
}
