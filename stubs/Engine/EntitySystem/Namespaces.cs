// Stand-in for the entity and map system namespaces that the level scripts import but take no type
// from: each holds one empty internal marker so the namespace exists.
namespace Engine.EntitySystem.LogicSystem.Assembling
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.EntitySystem.LogicSystem.GraphicEditor
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.EntitySystem.LogicSystem.RuntimeCommand
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.EntitySystem.LogicSystem.TreeSimple
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.EntitySystem.PhysicsSystem
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.MapSystem.LogicSystem
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.MapSystem.LogicSystemScripts
{
	static class NamespaceMarker
	{
	}
}
