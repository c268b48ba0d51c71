/*
 * Implements the common behaviour of fixed joints. A fixed joint always reports itself as stable,
 * so motors that check stability act on it.
 */
#region Using Directives

using System;
using Engine.MathEx;
using Engine.Utils;

#endregion

namespace Engine.PhysicsSystem
{
	public abstract class FixedJoint : Joint
	{
		protected FixedJoint( Body body1, Body body2 )
			: base( Type.Fixed, body1, body2 )
		{
		}

		public override Vec3 GetPosition()
		{
			// A broken joint reports Body1's position. Otherwise it reports the midpoint, for
			// example (0,0,0) and (2,0,0) give (1,0,0).
			if( Broken )
				return Body1.Position;
			else
				return ( Body1.Position + Body2.Position ) * .5f;
		}

		public override string ToString()
		{
			string n = "Fixed";
			if( !string.IsNullOrEmpty( Name ) )
				n += ": " + Name;
			return n;
		}

		public override bool IsStability()
		{
			//fixed joints always stability
			return true;
		}
	}
}
