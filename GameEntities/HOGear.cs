using System;
using Engine.EntitySystem;

namespace GameEntities
{
	/// <summary>
	/// A gear the crane lifts and sets on its axle. Once set on it (SetAttached) it is part of the
	/// machine: it can no longer be picked up nor clicked.
	/// </summary>
	public class HOGear : HOCollected
	{
		[FieldSerialize]
		bool attached;

		public HOGear()
		{
		}

		/// <summary>Sets the gear on its axle (true) or takes it off (false).</summary>
		public void SetAttached( bool attached )
		{
			this.attached = attached;
			IsMagnetic = !attached;
			Enabled = !attached;
		}
	}
}
