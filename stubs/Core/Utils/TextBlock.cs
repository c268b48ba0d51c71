// Stand-in for the engine's TextBlock text format: a tree of named blocks with attributes.
//   name data
//   {
//   	attribute = value
//   	child
//   	{
//   	}
//   }
// Values and data that hold spaces or special characters are written in quotes, with \ escapes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Engine.FileSystem;

namespace Engine.Utils
{
	public class TextBlock
	{
		string name = "";
		string data = "";
		readonly List<TextBlock> children = new List<TextBlock>();
		readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();

		public string Name
		{
			get { return name; }
			set { name = value ?? ""; }
		}

		public string Data
		{
			get { return data; }
			set { data = value ?? ""; }
		}

		public IList<TextBlock> Children
		{
			get { return children.AsReadOnly(); }
		}

		public TextBlock AddChild( string name )
		{
			return AddChild( name, "" );
		}

		public TextBlock AddChild( string name, string data )
		{
			TextBlock child = new TextBlock();
			child.Name = name;
			child.Data = data;
			children.Add( child );
			return child;
		}

		public TextBlock FindChild( string name )
		{
			foreach( TextBlock child in children )
				if( child.name == name )
					return child;
			return null;
		}

		int FindAttribute( string name )
		{
			for( int n = 0; n < attributes.Count; n++ )
				if( attributes[ n ].Key == name )
					return n;
			return -1;
		}

		public bool IsAttributeExist( string name )
		{
			return FindAttribute( name ) != -1;
		}

		public string GetAttribute( string name )
		{
			return GetAttribute( name, "" );
		}

		public string GetAttribute( string name, string defaultValue )
		{
			int index = FindAttribute( name );
			return index != -1 ? attributes[ index ].Value : defaultValue;
		}

		public void SetAttribute( string name, string value )
		{
			KeyValuePair<string, string> pair = new KeyValuePair<string, string>( name, value ?? "" );
			int index = FindAttribute( name );
			if( index != -1 )
				attributes[ index ] = pair;
			else
				attributes.Add( pair );
		}

		public void DeleteAttribute( string name )
		{
			int index = FindAttribute( name );
			if( index != -1 )
				attributes.RemoveAt( index );
		}

		static bool IsPlain( string text )
		{
			if( text.Length == 0 )
				return false;
			foreach( char c in text )
				if( char.IsWhiteSpace( c ) || c == '"' || c == '\\' || c == '{' || c == '}' || c == '=' || c == '/' )
					return false;
			return true;
		}

		static string Quote( string text )
		{
			if( IsPlain( text ) )
				return text;
			StringBuilder builder = new StringBuilder( "\"" );
			foreach( char c in text )
			{
				switch( c )
				{
				case '"': builder.Append( "\\\"" ); break;
				case '\\': builder.Append( "\\\\" ); break;
				case '\n': builder.Append( "\\n" ); break;
				case '\r': builder.Append( "\\r" ); break;
				case '\t': builder.Append( "\\t" ); break;
				default: builder.Append( c ); break;
				}
			}
			return builder.Append( '"' ).ToString();
		}

		void Dump( StringBuilder builder, int depth )
		{
			string tabs = new string( '\t', depth );
			foreach( KeyValuePair<string, string> pair in attributes )
				builder.AppendFormat( "{0}{1} = {2}\r\n", tabs, Quote( pair.Key ), Quote( pair.Value ) );
			foreach( TextBlock child in children )
			{
				builder.Append( tabs ).Append( Quote( child.name ) );
				if( child.data != "" )
					builder.Append( ' ' ).Append( Quote( child.data ) );
				builder.AppendFormat( "\r\n{0}{{\r\n", tabs );
				child.Dump( builder, depth + 1 );
				builder.AppendFormat( "{0}}}\r\n", tabs );
			}
		}

		/// <summary>The attributes and children of this block, in the text format.</summary>
		public string DumpToString()
		{
			StringBuilder builder = new StringBuilder();
			Dump( builder, 0 );
			return builder.ToString();
		}

		public override string ToString()
		{
			return DumpToString();
		}

		// Reading

		class Reader
		{
			readonly string text;
			int position;

			public Reader( string text )
			{
				this.text = text;
			}

			void SkipSpaces()
			{
				while( position < text.Length )
				{
					if( char.IsWhiteSpace( text[ position ] ) )
						position++;
					else if( text[ position ] == '/' && position + 1 < text.Length && text[ position + 1 ] == '/' )
					{
						while( position < text.Length && text[ position ] != '\n' )
							position++;
					}
					else
						break;
				}
			}

			// A token: a word, a quoted string, or one of the marks { } =. Null at the end.
			public string Next( out bool quoted )
			{
				quoted = false;
				SkipSpaces();
				if( position >= text.Length )
					return null;
				char c = text[ position ];
				if( c == '{' || c == '}' || c == '=' )
				{
					position++;
					return c.ToString();
				}
				StringBuilder builder = new StringBuilder();
				if( c == '"' )
				{
					quoted = true;
					position++;
					while( position < text.Length && text[ position ] != '"' )
					{
						char ch = text[ position++ ];
						if( ch == '\\' && position < text.Length )
						{
							ch = text[ position++ ];
							if( ch == 'n' )
								ch = '\n';
							else if( ch == 'r' )
								ch = '\r';
							else if( ch == 't' )
								ch = '\t';
						}
						builder.Append( ch );
					}
					if( position >= text.Length )
						throw new FormatException( "TextBlock: unterminated string" );
					position++;
					return builder.ToString();
				}
				while( position < text.Length )
				{
					c = text[ position ];
					if( char.IsWhiteSpace( c ) || c == '{' || c == '}' || c == '=' || c == '"' )
						break;
					builder.Append( c );
					position++;
				}
				return builder.ToString();
			}

			// Reads the lines of a block up to its closing brace (or the end of the text for the root).
			public void ReadBlock( TextBlock block, bool root )
			{
				bool quoted;
				while( true )
				{
					string token = Next( out quoted );
					if( token == null )
					{
						if( !root )
							throw new FormatException( "TextBlock: \"}\" expected" );
						return;
					}
					if( !quoted && token == "}" )
					{
						if( root )
							throw new FormatException( "TextBlock: unexpected \"}\"" );
						return;
					}
					if( !quoted && ( token == "{" || token == "=" ) )
						throw new FormatException( "TextBlock: unexpected \"" + token + "\"" );

					string next = Next( out quoted );
					if( next == "=" && !quoted )
					{
						string value = Next( out quoted );
						if( value == null || ( !quoted && ( value == "{" || value == "}" || value == "=" ) ) )
							throw new FormatException( "TextBlock: value of \"" + token + "\" expected" );
						block.SetAttribute( token, value );
						continue;
					}
					string data = "";
					if( next != null && !( next == "{" && !quoted ) )
					{
						data = next;
						next = Next( out quoted );
					}
					if( next != "{" || quoted )
						throw new FormatException( "TextBlock: \"{\" expected after \"" + token + "\"" );
					ReadBlock( block.AddChild( token, data ), false );
				}
			}
		}

		/// <summary>Reads a block from the text format; null with the error when the text is not valid.</summary>
		public static TextBlock Parse( string text, out string error )
		{
			TextBlock block = new TextBlock();
			try
			{
				new Reader( text ).ReadBlock( block, true );
			}
			catch( FormatException e )
			{
				error = e.Message;
				return null;
			}
			error = null;
			return block;
		}
	}

	public static class TextBlockUtils
	{
		public static TextBlock LoadFromRealFile( string path )
		{
			if( !File.Exists( path ) )
				return null;
			string error;
			TextBlock block = TextBlock.Parse( File.ReadAllText( path ), out error );
			if( block == null )
				Log.Error( "TextBlockUtils: Loading file failed \"{0}\" ({1})", path, error );
			return block;
		}

		public static TextBlock LoadFromVirtualFile( string path )
		{
			return LoadFromRealFile( VirtualFileSystem.GetRealPathByVirtual( path ) );
		}
	}
}
