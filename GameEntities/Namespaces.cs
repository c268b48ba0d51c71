// The namespaces of the game's library that the game and the level scripts import without taking
// a type from: each holds an empty internal marker so that the namespace exists.
namespace GameCommon.UISystem
{
	static class NamespaceMarker
	{
	}
}

namespace GameCommon.Vehicles
{
	static class NamespaceMarker
	{
	}
}

namespace GameEntities.LogicObjects
{
	static class NamespaceMarker
	{
	}
}

namespace GameEntities.LogicObjects.AI
{
	static class NamespaceMarker
	{
	}
}

namespace GameEntities.LogicSystem
{
	static class NamespaceMarker
	{
	}
}

namespace GameEntities.TourPoints
{
	static class NamespaceMarker
	{
	}
}

namespace GameEntities.VehicleSystem
{
	static class NamespaceMarker
	{
	}
}

namespace CustomEntities
{
	static class NamespaceMarker
	{
	}
}

namespace NewEntities
{
	static class NamespaceMarker
	{
	}
}

namespace ResourcesCommon
{
	static class NamespaceMarker
	{
	}
}
