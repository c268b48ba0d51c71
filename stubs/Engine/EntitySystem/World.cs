// Stand-in for the engine's world object: it lives as long as the entity system, gives the game
// its random numbers, and keeps the custom serialization values (name = text) that the game stores
// in a saved world (.world file) and reads back when it is loaded.
using System;
using System.Collections.Generic;

namespace Engine
{
	public sealed class World
	{
		static World instance;

		readonly EngineRandom random = new EngineRandom();
		readonly Dictionary<string, string> customSerializationValues = new Dictionary<string, string>();

		World()
		{
		}

		public static World Instance
		{
			get { return instance; }
		}

		internal static void Init()
		{
			instance = new World();
		}

		internal static void Shutdown()
		{
			instance = null;
		}

		public EngineRandom Random
		{
			get { return random; }
		}

		/// <summary>Sets a value kept in the saved world; null removes it.</summary>
		public void SetCustomSerializationValue( string name, string value )
		{
			if( value == null )
				customSerializationValues.Remove( name );
			else
				customSerializationValues[ name ] = value;
		}

		/// <summary>The value of the name, or null when none is set.</summary>
		public string GetCustomSerializationValue( string name )
		{
			string value;
			if( customSerializationValues.TryGetValue( name, out value ) )
				return value;
			return null;
		}

		public void ClearAllCustomSerializationValues()
		{
			customSerializationValues.Clear();
		}

		internal IDictionary<string, string> CustomSerializationValues
		{
			get { return customSerializationValues; }
		}
	}

	/// <summary>The world's random numbers.</summary>
	public sealed class EngineRandom : System.Random
	{
		/// <summary>A number from 0 to 1.</summary>
		public float NextFloat()
		{
			return (float)NextDouble();
		}

		/// <summary>A number from -1 to 1.</summary>
		public float NextFloatCenter()
		{
			return (float)( NextDouble() * 2.0 - 1.0 );
		}
	}
}
