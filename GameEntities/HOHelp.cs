using System;
using Engine.EntitySystem;
using Engine.MapSystem;

namespace GameEntities
{
	/// <summary>
	/// The hint marker: the level window places one on the object the player should look for
	/// when help is pressed. It goes away when the object no longer needs it (HideHelp) or when
	/// the hint time is over.
	/// </summary>
	public class HOHelp : MapGeneralObject
	{
		[FieldSerialize]
		float lifeTime = 20;

		[FieldSerialize]
		float time;

		public HOHelp()
		{
		}

		protected override void OnPostCreate( bool loaded )
		{
			base.OnPostCreate( loaded );
			AddTimer();
		}

		protected override void OnTick()
		{
			base.OnTick();
			time += TickDelta;
			if( time >= lifeTime )
				HideHelp();
		}

		/// <summary>Takes the marker off the map.</summary>
		public void HideHelp()
		{
			Visible = false;
			RemoveTimer();
			SetForDeletion( true );
		}
	}
}
