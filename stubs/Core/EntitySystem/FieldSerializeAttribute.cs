// Stand-in for the engine's entity system: the attribute that marks the fields an entity or a
// logic object keeps in a saved world.
using System;

namespace Engine.EntitySystem
{
	[AttributeUsage( AttributeTargets.Field | AttributeTargets.Property )]
	public class FieldSerializeAttribute : Attribute
	{
	}
}
