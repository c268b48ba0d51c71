// Stand-in for engine namespaces that the game's files import but take no type from
// (networking, scripting, platform, ...): each holds one empty internal marker so the
// namespace exists.
namespace Engine.Networking
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.NetworkSystem
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.Sound
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.Platform
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.ScreenSystem
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.ScriptSystem
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.Scripting
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.Serialization
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.Physics
{
	static class NamespaceMarker
	{
	}
}

namespace Engine.EditorInternal
{
	static class NamespaceMarker
	{
	}
}
