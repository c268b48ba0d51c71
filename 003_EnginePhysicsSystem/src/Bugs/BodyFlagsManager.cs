/*
 * Configures the physics world's 32 contact groups at startup by naming them and choosing which
 * pairs collide. It must run before bodies are assigned groups.
 */
using Engine;
using Engine.Utils;
using Engine.MathEx;
using Engine.PhysicsSystem;

namespace Bugs
{
	static class BodyFlagsManager
	{
		public static void Init()
		{
			// First calls SetupContactGroup with false for every group so that only the pairings
			// below are enabled.
			for (int n = 0; n < 32; n++)
				PhysicsWorld.Instance.SetupContactGroup(n, false);

			//setup basic contact groups

			PhysicsWorld.Instance.SetContactGroupName(0, "castAll");
			PhysicsWorld.Instance.SetupContactGroup(0, true);

			PhysicsWorld.Instance.SetContactGroupName(1, "collision");

			PhysicsWorld.Instance.SetContactGroupName(2, "dynamic");
			// Dynamic bodies collide with each other and, on the next call, with collision
			// geometry.
			PhysicsWorld.Instance.SetupContactGroups(2, 2, true);

			//conflict with collision
			PhysicsWorld.Instance.SetupContactGroups(2, 1, true);

			// Group 3 is given no pairing at all, which is why it serves as the no-contact group.
			PhysicsWorld.Instance.DefaultDynamicContactGroup = 2;

			PhysicsWorld.Instance.SetContactGroupName(3, "noContact");
			PhysicsWorld.Instance.NoContactGroup = 3;
		
			PhysicsWorld.Instance.SetContactGroupName(4, "castOnlyCollision");
			// Groups 4 to 6 pair only with collision, only with dynamic, or with both.
			PhysicsWorld.Instance.SetupContactGroups(4, 1, true);

			PhysicsWorld.Instance.SetContactGroupName(5, "castOnlyDynamic");
			PhysicsWorld.Instance.SetupContactGroups(5, 2, true);

			PhysicsWorld.Instance.SetContactGroupName(6, "castOnlyContact");
			PhysicsWorld.Instance.SetupContactGroups(6, 1, true);
			PhysicsWorld.Instance.SetupContactGroups(6, 2, true);
		}
	}
}
