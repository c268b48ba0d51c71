using System;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines available contact groups for ray casting and contact calculation.
	/// <note>
	/// Each custom user group has a unique index. For example
	/// CustomUserGroup1 is 7, CustomUserGroup2 is 8 and so on.
	/// </note>
	/// </summary>
	public enum ContactGroup
	{
		/// <summary>
		/// Cast all shapes.
		/// </summary>
		CastAll = 0,
		Collision = 1,
		Dynamic = 2,
		NoContact = 3,
		CastOnlyCollision = 4,
		CastOnlyDynamic = 5,
		CastOnlyContact = 6,
		/// <summary>
		/// Custom groups follow on implicitly from 6, so CustomUserGroup1 is 7 through
		/// CustomUserGroup8 at 14; inserting a member above shifts them all.
		/// </summary>
		CustomUserGroup1,
		CustomUserGroup2,
		CustomUserGroup3,
		CustomUserGroup4,
		CustomUserGroup5,
		CustomUserGroup6,
		CustomUserGroup7,
		CustomUserGroup8,
	}

	/// <summary>
	/// Defines flags for shape pair which are used for collision detection.
	/// </summary>
	[Flags]
	public enum ShapePairFlags
	{
		/// <summary>
		/// Flag values must stay distinct powers of two so they can be combined.
		/// </summary>
		DisableContacts = 1,
	}
}
