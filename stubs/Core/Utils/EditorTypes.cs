// Stand-in for the engine's property-grid editor types. There is no editor here: the types
// exist for the attributes that name them, and the editing calls keep the value as it is.
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Engine.Utils
{
	public class CollectionTypeConverter : TypeConverter
	{
	}

	public class RadianAsDegreeConverter : TypeConverter
	{
	}

	public class SingleValueEditor : UITypeEditor
	{
	}

	public class EditorMeshUITypeEditor : UITypeEditor
	{
	}

	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
	public class EditorLimitsRangeAttribute : Attribute
	{
		public EditorLimitsRangeAttribute( float minimum, float maximum )
		{
		}
	}

	public static class ComboDropDownEditorControl
	{
		/// <summary>No drop-down here: the current value stays chosen.</summary>
		public static object Show( IServiceProvider provider, object[] items, object currentValue )
		{
			return currentValue;
		}
	}

	public static class ResourceUtils
	{
		/// <summary>No resource browser here: nothing is chosen.</summary>
		public static bool DoUITypeEditorEditValueDelegate( string resourceType, ref string value )
		{
			return false;
		}
	}
}

namespace Engine
{
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method )]
	public class LogicSystemBrowsableAttribute : Attribute
	{
		bool browsable;

		public LogicSystemBrowsableAttribute( bool browsable )
		{
			this.browsable = browsable;
		}

		public bool LogicSystemBrowsable
		{
			get { return browsable; }
		}
	}
}
