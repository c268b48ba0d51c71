using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// A sheep (or another creature) the player sends over with the catapult: a click sets it on
	/// the catapult (AttachToKatapulta) and the shot takes it to the island, where the island's
	/// region marks it (SheepOnIsland). While it lies on the catapult or flies it does not play its
	/// own animations (NoAnimation).
	/// </summary>
	public class HOSheep : HOCollected
	{
		[FieldSerialize]
		bool sheepOnIsland;

		[FieldSerialize]
		bool onKatapulta;

		public HOSheep()
		{
		}

		/// <summary>Whether the sheep has landed on the island.</summary>
		public bool SheepOnIsland
		{
			get { return sheepOnIsland; }
			set
			{
				sheepOnIsland = value;
				if( sheepOnIsland )
					onKatapulta = false;
			}
		}

		/// <summary>Whether the sheep plays no animation of its own: it lies on the catapult or flies.</summary>
		public bool NoAnimation
		{
			get { return onKatapulta; }
		}

		/// <summary>
		/// Sets the sheep on the catapult of the map, at its load point (the helper "HelperNew", else
		/// the catapult itself), as the catapult's load "Yadro", turned to the catapult's aim.
		/// </summary>
		public void AttachToKatapulta()
		{
			HOKatapulta katapulta = null;
			foreach( Entity entity in Entities.Instance.EntitiesCollection )
			{
				katapulta = entity as HOKatapulta;
				if( katapulta != null )
					break;
			}
			if( katapulta == null )
				return;

			Vec3 position = katapulta.Position;
			Quat rotation = katapulta.Rotation;
			MapObjectAttachedHelper helper = katapulta.GetAttachedObjectByAlias( "HelperNew" ) as MapObjectAttachedHelper;
			if( helper != null )
			{
				Vec3 scale;
				helper.GetGlobalTransform( out position, out rotation, out scale );
			}
			Position = position;
			Rotation = rotation;

			MapObjectAttachedMapObject load = katapulta.GetAttachedObjectByAlias( "Yadro" ) as MapObjectAttachedMapObject;
			if( load != null )
				katapulta.Detach( load );
			katapulta.AttachAuto( this );
			MapObjectAttachedObject attached = katapulta.GetAttachedObjectByAlias( Name );
			if( attached != null )
				attached.Alias = "Yadro";
			katapulta.RecalcRotation();

			sheepOnIsland = false;
			onKatapulta = true;
		}
	}
}
