// Stand-in for the engine's small attribute types: a config value bound to a static property,
// and the mark on UI control properties that layouts may set.
using System;

namespace Engine
{
	/// <summary>Marks a static property or field as a value of the user's configuration (group, name), read and written by EngineConfig.</summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
	public class ConfigAttribute : Attribute
	{
		string group;
		string name;

		public ConfigAttribute( string group, string name )
		{
			this.group = group;
			this.name = name;
		}

		public string Group
		{
			get { return group; }
		}

		public string Name
		{
			get { return name; }
		}
	}

	/// <summary>Marks a control property that a layout file may set.</summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
	public class SerializeAttribute : Attribute
	{
	}
}
