using System;
using Engine.EntitySystem;

namespace GameEntities
{
	/// <summary>
	/// A creature of the evolution prototype: what it eats (grass, meat), its drives (walking,
	/// hunger, libido), its age and its energy, as its info panel shows them.
	/// </summary>
	public class eFlex : Dynamic
	{
		[FieldSerialize]
		float grass = 1;

		[FieldSerialize]
		float meat = 1;

		[FieldSerialize]
		float walk = 1;

		[FieldSerialize]
		float hungry = 1;

		[FieldSerialize]
		float libido = 1;

		[FieldSerialize]
		float age;

		[FieldSerialize]
		float maxAge = 100;

		[FieldSerialize]
		float energy = 100;

		[FieldSerialize]
		float maxEnergy = 100;

		public eFlex()
		{
		}

		/// <summary>The share of grass in its food.</summary>
		public float Grass
		{
			get { return grass; }
		}

		/// <summary>The share of meat in its food.</summary>
		public float Meat
		{
			get { return meat; }
		}

		/// <summary>The weight of its drive to walk about.</summary>
		public float Walk
		{
			get { return walk; }
		}

		/// <summary>The weight of its drive to eat.</summary>
		public float Hungry
		{
			get { return hungry; }
		}

		/// <summary>The weight of its drive to breed.</summary>
		public float Libido
		{
			get { return libido; }
		}

		public float Age
		{
			get { return age; }
		}

		public float MaxAge
		{
			get { return maxAge; }
		}

		public float Energy
		{
			get { return energy; }
		}

		public float MaxEnergy
		{
			get { return maxEnergy; }
		}
	}
}
