// Stand-in for the engine's virtual file system: virtual paths are relative to the game's
// Data folder, written with \ or /, and found regardless of the case of their names.
using System;
using System.IO;

namespace Engine.FileSystem
{
	public static class VirtualFileSystem
	{
		static string resourceDirectoryPath;

		/// <summary>The folder of the engine's assemblies (Bin).</summary>
		public static string ExecutableDirectoryPath
		{
			get { return Path.GetDirectoryName( typeof( VirtualFileSystem ).Assembly.Location ); }
		}

		/// <summary>The Data folder beside the Bin folder.</summary>
		public static string ResourceDirectoryPath
		{
			get
			{
				if( resourceDirectoryPath == null )
					resourceDirectoryPath = Path.GetFullPath( Path.Combine( ExecutableDirectoryPath, "..", "Data" ) );
				return resourceDirectoryPath;
			}
		}

		/// <summary>The folder of the player's own files (profiles, saves), beside the Bin folder.</summary>
		public static string UserDirectoryPath
		{
			get { return Path.GetFullPath( Path.Combine( ExecutableDirectoryPath, "..", "UserSettings" ) ); }
		}

		/// <summary>The real path of a virtual file; where no file or folder has the name, the path as written.</summary>
		public static string GetRealPathByVirtual( string virtualPath )
		{
			string path = ResourceDirectoryPath;
			foreach( string part in virtualPath.Split( new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries ) )
			{
				string next = Path.Combine( path, part );
				if( !File.Exists( next ) && !Directory.Exists( next ) && Directory.Exists( path ) )
				{
					foreach( string entry in Directory.GetFileSystemEntries( path ) )
					{
						if( string.Equals( Path.GetFileName( entry ), part, StringComparison.OrdinalIgnoreCase ) )
						{
							next = entry;
							break;
						}
					}
				}
				path = next;
			}
			return path;
		}
	}

	public static class VirtualFile
	{
		public static bool Exists( string virtualPath )
		{
			return File.Exists( VirtualFileSystem.GetRealPathByVirtual( virtualPath ) );
		}
	}
}
