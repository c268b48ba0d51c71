namespace Engine.PhysicsSystem
{
	/// <summary>
	/// The physics system's add-on components, started once the world is set up. This build has
	/// none besides the world itself.
	/// </summary>
	static class PhysicsSystemComponents
	{
		public static void Init()
		{
		}
	}
}
