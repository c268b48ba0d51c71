// Stand-in for the engine's control declarations: builds a control tree from a layout file
// (.gui) under Data/. Each control is created by its type name, found among the Control classes
// of Engine.dll first and then of the other loaded assemblies (the game's own controls).
//
// Layout format (the TextBlock text format): the file's root holds one block
// "control <TypeName>", the root control. A control block holds attributes and its child
// "control <TypeName>" blocks, in drawing order:
//
//   control Control
//   {
//   	name = HOOptions
//   	position = "Screen 0.1 0.2"
//   	size = "Pixels 300 200"
//   	backTexture = "Gui\\MyGUI\\Options.png"
//   	control Button
//   	{
//   		name = Ok
//   		text = OK
//   		position = "Parent 0.1 0.8"
//   		size = "Parent 0.3 0.1"
//   	}
//   }
//
// An attribute sets the public property of the same name (case aside: position, size, name,
// text, backTexture, backColor, visible, enable, topMost, mouseCover, horizontalAlign, ...).
// Values are written as text: ScaleValue "<ScaleType> <x> <y>" (Parent, Screen, Pixels,
// ...); Vec2 "x y"; ColorValue "r g b" or "r g b a"; Rect "left top right bottom"; Range
// "min max"; Texture a virtual file name; Font "<size>" or "<name> <size>" (size in screen
// units); bool, numbers and enums as written. Omitted attributes keep the control's defaults
// (position Parent 0 0, size Parent 1 1: the whole parent).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.Utils;

namespace Engine.UISystem
{
	public class ControlDeclarationManager
	{
		static ControlDeclarationManager instance = new ControlDeclarationManager();
		Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static ControlDeclarationManager Instance
		{
			get { return instance; }
		}

		/// <summary>A new control tree from a layout file; null (with an error in the log) when the file is missing or wrong.</summary>
		public Control CreateControl( string virtualFileName )
		{
			TextBlock file = TextBlockUtils.LoadFromVirtualFile( virtualFileName );
			if( file == null )
			{
				Log.Error( "ControlDeclarationManager: Cannot load layout \"{0}\".", virtualFileName );
				return null;
			}
			TextBlock rootBlock = file.FindChild( "control" );
			if( rootBlock == null )
			{
				Log.Error( "ControlDeclarationManager: No \"control\" block in \"{0}\".", virtualFileName );
				return null;
			}
			try
			{
				return CreateFromBlock( rootBlock, virtualFileName );
			}
			catch( Exception e )
			{
				Log.Error( "ControlDeclarationManager: Layout \"{0}\": {1}", virtualFileName, e.Message );
				return null;
			}
		}

		Control CreateFromBlock( TextBlock block, string fileName )
		{
			Type type = FindType( block.Data );
			if( type == null )
				throw new Exception( string.Format( "Unknown control type \"{0}\"", block.Data ) );
			Control control = (Control)Activator.CreateInstance( type, true );

			foreach( string attribute in GetAttributeNames( block ) )
				SetProperty( control, attribute, block.GetAttribute( attribute ), fileName );

			foreach( TextBlock child in block.Children )
			{
				if( child.Name == "control" )
					control.Controls.Add( CreateFromBlock( child, fileName ) );
			}
			return control;
		}

		static IEnumerable<string> GetAttributeNames( TextBlock block )
		{
			// The attributes in the order they were written.
			List<string> names = new List<string>();
			foreach( string line in block.DumpToString().Split( '\n' ) )
			{
				string trimmed = line.TrimEnd( '\r' );
				if( trimmed.Length == 0 || char.IsWhiteSpace( trimmed[ 0 ] ) )
					continue;
				int equal = trimmed.IndexOf( " = ", StringComparison.Ordinal );
				if( equal <= 0 )
					continue;
				string name = trimmed.Substring( 0, equal ).Trim( '"' );
				if( block.IsAttributeExist( name ) && !names.Contains( name ) )
					names.Add( name );
			}
			return names;
		}

		Type FindType( string name )
		{
			Type type;
			if( types.TryGetValue( name, out type ) )
				return type;

			List<Assembly> assemblies = new List<Assembly>();
			assemblies.Add( typeof( Control ).Assembly );
			foreach( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( assembly != typeof( Control ).Assembly && !assembly.IsDynamic )
					assemblies.Add( assembly );
			}
			foreach( Assembly assembly in assemblies )
			{
				foreach( Type t in Entities.GetTypes( assembly ) )
				{
					if( t.IsAbstract || !typeof( Control ).IsAssignableFrom( t ) )
						continue;
					if( t.Name == name || t.FullName == name )
					{
						types[ name ] = t;
						return t;
					}
				}
			}
			return null;
		}

		static void SetProperty( Control control, string attribute, string value, string fileName )
		{
			PropertyInfo property = null;
			foreach( PropertyInfo p in control.GetType().GetProperties( BindingFlags.Public | BindingFlags.Instance ) )
			{
				if( string.Equals( p.Name, attribute, StringComparison.OrdinalIgnoreCase ) && p.CanWrite &&
					p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null )
				{
					if( property == null || p.DeclaringType.IsSubclassOf( property.DeclaringType ) )
						property = p;
				}
			}
			if( property == null )
			{
				Log.Warning( "ControlDeclarationManager: \"{0}\": {1} has no property \"{2}\".", fileName, control.GetType().Name, attribute );
				return;
			}
			object converted = ConvertValue( property.PropertyType, value );
			property.SetValue( control, converted, null );
		}

		static float[] ParseFloats( string text, int minCount, int maxCount )
		{
			string[] parts = text.Split( new char[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries );
			if( parts.Length < minCount || parts.Length > maxCount )
				throw new FormatException( string.Format( "\"{0}\": {1} numbers expected", text, minCount ) );
			float[] result = new float[ parts.Length ];
			for( int n = 0; n < parts.Length; n++ )
				result[ n ] = float.Parse( parts[ n ], NumberStyles.Float, CultureInfo.InvariantCulture );
			return result;
		}

		internal static object ConvertValue( Type type, string value )
		{
			if( type == typeof( string ) )
				return value;
			if( type == typeof( bool ) )
				return bool.Parse( value );
			if( type == typeof( float ) )
				return float.Parse( value, NumberStyles.Float, CultureInfo.InvariantCulture );
			if( type == typeof( double ) )
				return double.Parse( value, NumberStyles.Float, CultureInfo.InvariantCulture );
			if( type == typeof( int ) )
				return int.Parse( value, NumberStyles.Integer, CultureInfo.InvariantCulture );
			if( type.IsEnum )
				return Enum.Parse( type, value, true );
			if( type == typeof( Vec2 ) )
			{
				float[] v = ParseFloats( value, 2, 2 );
				return new Vec2( v[ 0 ], v[ 1 ] );
			}
			if( type == typeof( Vec2i ) )
				return Vec2i.Parse( value );
			if( type == typeof( ColorValue ) )
			{
				float[] v = ParseFloats( value, 3, 4 );
				return new ColorValue( v[ 0 ], v[ 1 ], v[ 2 ], v.Length > 3 ? v[ 3 ] : 1 );
			}
			if( type == typeof( Rect ) )
			{
				float[] v = ParseFloats( value, 4, 4 );
				return new Rect( v[ 0 ], v[ 1 ], v[ 2 ], v[ 3 ] );
			}
			if( type == typeof( Range ) )
			{
				float[] v = ParseFloats( value, 2, 2 );
				return new Range( v[ 0 ], v[ 1 ] );
			}
			if( type == typeof( Control.ScaleValue ) )
			{
				string[] parts = value.Split( new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries );
				if( parts.Length != 2 )
					throw new FormatException( string.Format( "\"{0}\": \"<ScaleType> <x> <y>\" expected", value ) );
				Control.ScaleType scaleType = (Control.ScaleType)Enum.Parse( typeof( Control.ScaleType ), parts[ 0 ], true );
				float[] v = ParseFloats( parts[ 1 ], 2, 2 );
				return new Control.ScaleValue( scaleType, new Vec2( v[ 0 ], v[ 1 ] ) );
			}
			if( type == typeof( Texture ) )
			{
				if( value == "" )
					return null;
				Texture texture = TextureManager.Instance.Load( value );
				if( texture == null )
					Log.Warning( "ControlDeclarationManager: Texture \"{0}\" not found.", value );
				return texture;
			}
			if( type == typeof( Font ) )
			{
				string[] parts = value.Split( new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
				if( parts.Length == 0 )
					return null;
				float height = float.Parse( parts[ parts.Length - 1 ], NumberStyles.Float, CultureInfo.InvariantCulture );
				string name = string.Join( " ", parts, 0, parts.Length - 1 );
				return FontManager.Instance.LoadFont( name, height );
			}
			return Convert.ChangeType( value, type, CultureInfo.InvariantCulture );
		}
	}
}
