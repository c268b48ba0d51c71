using Engine.Utils;
using Engine.MathEx;
using System.ComponentModel.Design;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines a force types.
	/// </summary>
	public enum ForceType
	{
		/// <summary>
		/// Members rely on implicit values starting at 0, so reordering changes the stored numbers.
		/// </summary>
		Local,
		Global,
		LocalTorque,
		GlobalTorque,
		LocalAtLocalPos,
		LocalAtGlobalPos,
		GlobalAtLocalPos,
		GlobalAtGlobalPos
	}
}
