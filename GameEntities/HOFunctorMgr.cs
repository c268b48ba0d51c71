using System;
using System.Collections.Generic;

namespace GameEntities
{
	/// <summary>
	/// A functor: called with its key when its delay has passed; it returns the delay until its
	/// next call, or 0 (or less) to stop.
	/// </summary>
	public delegate float Func( object arg );

	/// <summary>
	/// Delayed and repeated calls of the game's windows (fades, zoom steps, deferred removals),
	/// counted down by the level window's tick through ProcessFunctors.
	/// </summary>
	public class HOFunctorMgr
	{
		static HOFunctorMgr instance;

		class Functor
		{
			public Func func;
			public object key;
			public float timeLeft;
			public bool removed;
		}

		List<Functor> functors = new List<Functor>();

		public static HOFunctorMgr Instance
		{
			get
			{
				if( instance == null )
					instance = new HOFunctorMgr();
				return instance;
			}
		}

		/// <summary>Calls func with key after delay seconds (at the next ProcessFunctors for a delay of 0).</summary>
		public void AddFunctor( float delay, Func func, object key )
		{
			if( func == null )
				return;
			Functor functor = new Functor();
			functor.func = func;
			functor.key = key;
			functor.timeLeft = delay;
			functors.Add( functor );
		}

		/// <summary>Stops the functors added with the key (a null key stops none).</summary>
		public void RemoveFunctor( object key )
		{
			if( key == null )
				return;
			foreach( Functor functor in functors )
			{
				if( object.Equals( functor.key, key ) )
					functor.removed = true;
			}
			functors.RemoveAll( delegate( Functor functor ) { return functor.removed; } );
		}

		/// <summary>
		/// Counts the delays down by delta seconds and calls the functors that are due, in the order
		/// they were added. Functors added during the calls start counting at the next call.
		/// </summary>
		public void ProcessFunctors( float delta )
		{
			List<Functor> current = new List<Functor>( functors );
			foreach( Functor functor in current )
			{
				if( functor.removed )
					continue;
				functor.timeLeft -= delta;
				if( functor.timeLeft > 0 )
					continue;

				float next = functor.func( functor.key );
				if( next > 0 && !functor.removed )
					functor.timeLeft = next;
				else
					functor.removed = true;
			}
			functors.RemoveAll( delegate( Functor functor ) { return functor.removed; } );
		}
	}
}
