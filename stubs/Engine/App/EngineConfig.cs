// Stand-in for the engine's configuration: the static properties and fields marked [Config] in the
// loaded assemblies that use the engine take their values from the user's configuration file,
// UserSettings/Engine.config, when the application is created, and are written back to it when
// the application ends. The file is in the TextBlock format, a block per group and an attribute
// per name:
//
//   Game
//   {
//   	soundVolume = 0.8
//   	cheats = False
//   }
//
// A value the file lacks (or can't be read as the member's type) keeps its default; a file that
// isn't there is no error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.Utils;

namespace Engine
{
	static class EngineConfig
	{
		static string FilePath
		{
			get { return Path.Combine( VirtualFileSystem.UserDirectoryPath, "Engine.config" ); }
		}

		/// <summary>The static members marked [Config] in the loaded assemblies that reference the engine, and the engine's own.</summary>
		static List<MemberInfo> GetMembers()
		{
			Assembly engine = typeof( ConfigAttribute ).Assembly;
			List<MemberInfo> members = new List<MemberInfo>();
			foreach( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( assembly.IsDynamic || ( assembly != engine &&
					!Array.Exists( assembly.GetReferencedAssemblies(), name => name.Name == engine.GetName().Name ) ) )
					continue;
				foreach( Type type in Entities.GetTypes( assembly ) )
				{
					foreach( MemberInfo member in type.GetMembers( BindingFlags.Static | BindingFlags.Public |
						BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					{
						if( ( member is FieldInfo || member is PropertyInfo ) && member.IsDefined( typeof( ConfigAttribute ), false ) )
							members.Add( member );
					}
				}
			}
			return members;
		}

		static ConfigAttribute GetAttribute( MemberInfo member )
		{
			return (ConfigAttribute)member.GetCustomAttributes( typeof( ConfigAttribute ), false )[ 0 ];
		}

		public static void Load()
		{
			TextBlock file = TextBlockUtils.LoadFromRealFile( FilePath );
			if( file == null )
				return;
			foreach( MemberInfo member in GetMembers() )
			{
				ConfigAttribute attribute = GetAttribute( member );
				TextBlock group = file.FindChild( attribute.Group );
				if( group == null || !group.IsAttributeExist( attribute.Name ) )
					continue;
				FieldInfo field = member as FieldInfo;
				PropertyInfo property = member as PropertyInfo;
				try
				{
					object value = ControlDeclarationManager.ConvertValue( field != null ? field.FieldType : property.PropertyType,
						group.GetAttribute( attribute.Name ) );
					if( field != null )
						field.SetValue( null, value );
					else
						property.SetValue( null, value, null );
				}
				catch( Exception e )
				{
					Log.Warning( "EngineConfig: {0}.{1}: {2}", attribute.Group, attribute.Name, e.Message );
				}
			}
		}

		public static void Save()
		{
			TextBlock file = TextBlockUtils.LoadFromRealFile( FilePath );
			if( file == null )
				file = new TextBlock();
			foreach( MemberInfo member in GetMembers() )
			{
				ConfigAttribute attribute = GetAttribute( member );
				FieldInfo field = member as FieldInfo;
				object value = field != null ? field.GetValue( null ) : ( (PropertyInfo)member ).GetValue( null, null );
				TextBlock group = file.FindChild( attribute.Group );
				if( group == null )
					group = file.AddChild( attribute.Group );
				group.SetAttribute( attribute.Name, Convert.ToString( value, CultureInfo.InvariantCulture ) );
			}
			Directory.CreateDirectory( Path.GetDirectoryName( FilePath ) );
			File.WriteAllText( FilePath, file.DumpToString() );
		}
	}
}
