// Stand-in for the engine's array allocator: arrays that grow and shrink by one element.
using System;

namespace Engine.Utils
{
	public class ArrayAllocator<T>
	{
		readonly T[] zeroArray = new T[ 0 ];

		public ArrayAllocator( int maxCachedArrayLength, bool threadSafe, int cachedArraysPerLength )
		{
		}

		public T[] ZeroArray
		{
			get { return zeroArray; }
		}

		public void AddElement( ref T[] array, T element )
		{
			T[] result = new T[ array.Length + 1 ];
			Array.Copy( array, result, array.Length );
			result[ array.Length ] = element;
			array = result;
		}

		public void RemoveElementAt( ref T[] array, int index )
		{
			if( array.Length == 1 )
			{
				array = zeroArray;
				return;
			}
			T[] result = new T[ array.Length - 1 ];
			Array.Copy( array, 0, result, 0, index );
			Array.Copy( array, index + 1, result, index, array.Length - index - 1 );
			array = result;
		}

		public void RemoteAllElements( ref T[] array )
		{
			array = zeroArray;
		}
	}
}
