/*
 * Level logic scripts for a map. Each class wraps one engine entity, a Light or a HOCollected
 * object. Its constructor subscribes to that entity's events (Tick, Click, PostCreated, Render,
 * TrackFinished) and forwards each one to a method of the same name, but only while
 * LogicSystemManager.Instance is non-null. The light class runs timed colour fades, and bbQuestion
 * bobs and squashes an object. The remaining classes are click handlers: they gate on the owner's
 * Status or Enabled, collect the object, step progress, edit notes and, once a group check passes,
 * enable or reveal further objects by name. Handlers coordinate only through object names, Status
 * values and calls into util, so every name string must match an object on the map.
 */
using System;


using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;

using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Fades the owner Light's DiffuseColor over a set time, advanced by the owner's Tick event.
	/// Each fade calls AddTimer when it starts and RemoveTimer when it finishes.
	/// </summary>
	public class light : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		Engine.MapSystem.Light __ownerEntity;

		public Engine.MapSystem.Light Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// localTime accumulates Entity.TickDelta since the current fade began, and targetTime is
		/// the fade length in the same units. Their ratio is the interpolation factor.
		/// </summary>
		public float localTime;
		public float targetTime;
		public bool fadeIn;
		public bool fadeOut;
		/// <summary>
		/// FadeIn captures originalColor from the light and takes targetColor from its caller.
		/// FadeOut captures neither and runs from targetColor back to originalColor, so it relies
		/// on a FadeIn having set both first.
		/// </summary>
		public ColorValue originalColor = new ColorValue();
		public ColorValue targetColor = new ColorValue();

		public light(Engine.MapSystem.Light ownerEntity)
			: base((Engine.EntitySystem.Entity)ownerEntity)
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Tick();
				};
		}

		/// <summary>
		/// Interpolates all four channels component-wise, alpha included. For example, a red of 0.2
		/// to 1.0 at f = 0.5 gives 0.6. Nothing here clamps f.
		/// </summary>
		public ColorValue ColorLerp( ColorValue a, ColorValue b, float f )
		{
			var aVec4 = a.ToVec4();
			var bVec4 = b.ToVec4();
			var vec4 = Vec4.Lerp( aVec4, bVec4, f );
			ColorValue ret = new ColorValue();
			ret.Red = vec4.X;
			ret.Green = vec4.Y;
			ret.Blue = vec4.Z;
			ret.Alpha = vec4.W;
			return ret;
		}

		/// <summary>
		/// Range overload: f = 0 gives Minimum and f = 1 gives Maximum.
		/// </summary>
		public ColorValue ColorLerp( ColorValueRange r, float f )
		{
			return ColorLerp( r.Minimum, r.Maximum, f );
		}

		/// <summary>
		/// Snapshots the DiffuseColor currently shown as the start colour, so the fade begins from
		/// what is on screen. It then restarts the clock and adds a timer on the owner.
		/// </summary>
		public void FadeIn( ColorValue color, float time )
		{
			fadeIn = true;
			localTime = 0;
			targetTime = time;
			originalColor = Owner.DiffuseColor;
			targetColor = color;
			Owner.AddTimer();
		}

		/// <summary>
		/// Clears fadeIn so that only the fade-out branch of Tick runs, then restarts the clock.
		/// Colours come from the last FadeIn.
		/// </summary>
		public void FadeOut( float time )
		{
			fadeIn = false;
			fadeOut = true;
			localTime = 0;
			targetTime = time;
			Owner.AddTimer();
		}

		/// <summary>
		/// Each tick advances whichever fade flag is set and writes the lerped colour. For example,
		/// with targetTime 2 and ticks of 0.5, the factors are 0.25, 0.5, 0.75 and 1.
		/// </summary>
		public void Tick()
		{
			if( fadeIn )
			{
				localTime += Entity.TickDelta;
				// On reaching or passing the end, localTime is clamped so the final frame uses
				// factor exactly 1 and lands on the end colour. The flag is then cleared so the
				// timer is removed just once for this fade.
				if( localTime >= targetTime )
				{
					fadeIn = false;
					localTime = targetTime;
					Owner.RemoveTimer();
				}
				Owner.DiffuseColor = ColorLerp( originalColor, targetColor, localTime / targetTime );
			}
			if( fadeOut )
			{
				localTime += Entity.TickDelta;
				if( localTime >= targetTime )
				{
					fadeOut = false;
					localTime = targetTime;
					Owner.RemoveTimer();
				}
				// The fade-out runs in reverse, so factor 0 shows targetColor and factor 1 returns
				// to originalColor.
				Owner.DiffuseColor = ColorLerp( targetColor, originalColor, localTime / targetTime );
			}
		}
	}

	/// <summary>
	/// Bobs and squashes the owner every rendered frame around a base pose. The pose and the phase
	/// are serialized fields, so a reloaded map resumes from saved values.
	/// </summary>
	public class bbQuestion : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// offset is the phase, in radians, passed to Math.Cos. Tick grows it by 3.5 per unit of
		/// TickDelta, so one full bob takes 2π/3.5 ≈ 1.8 units.
		/// </summary>
		[Entity.FieldSerialize]
		public float offset;

		[Entity.FieldSerialize]
		public Vec3 origPos;

		[Entity.FieldSerialize]
		public Vec3 origScale;

		public bbQuestion( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, System.Boolean loaded )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						PostCreated( loaded );
				};
			ownerEntity.Render += delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Render( camera );
				};
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Tick();
				};
		}

		public void PostCreated( System.Boolean loaded )
		{
			// PostCreated resets offset and captures the base pose on creation only; a load keeps
			// the saved fields, so the bob does not build on a displaced pose.
			if( !loaded )
			{
				offset = 0;
				origPos = Owner.Position;
				origScale = Owner.Scale;
			}
			// The timer is added on both creation and load, whichever branch above ran.
			Owner.AddTimer();
		}

		/// <summary>
		/// v = (cos(offset) + 1) / 2 maps the phase into 0..1. At v = 0 the object sits exactly at
		/// its base pose. At v = 1, X and Y shrink by 25%, Z grows by 25%, and the object rises 0.4
		/// above origPos. For example, offset π/2 gives v = 0.5, so the scale is (0.875, 0.875,
		/// 1.125) times the base with a lift of 0.2. Computing from origPos and origScale each
		/// frame keeps the motion from drifting.
		/// </summary>
		public void Render( Engine.Renderer.Camera camera )
		{
			Vec3 zero = new Vec3( 0, 0, 0 );
			Vec3 lift = new Vec3( 0, 0, 0.4f );
			float v = (float)( System.Math.Cos( offset ) + 1 ) / 2;

			Vec3 scale = Owner.Scale;
			scale.X = origScale.X - origScale.X * 0.25f * v;
			scale.Y = origScale.Y - origScale.Y * 0.25f * v;
			scale.Z = origScale.Z + origScale.Z * 0.25f * v;
			Owner.Scale = scale;

			Vec3 delta = Vec3.Lerp( zero, lift, v );
			Owner.Position = origPos + delta;
		}

		/// <summary>
		/// Tick only advances the phase, and Render applies it, so the pose follows the latest
		/// phase on each frame drawn.
		/// </summary>
		public void Tick()
		{
			offset += Entity.TickDelta * 3.5f;
		}
	}

	/// <summary>
	/// The first click, while Status is 0, collects the owner. It posts one of three inventory
	/// messages chosen by the owner's name and updates note group "u2". Once the three-name group
	/// passes IsAllItemsCollected, it hides "Question_Tree", drops the "u2" notes and enables
	/// "Vedma_sc_0".
	/// </summary>
	public class jolud : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public jolud( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			// These three names form the group for both AddSmallNote and the completion check. The
			// empty blackBubbles array is passed as the second argument of the check.
			string[] greenBubbles = { "Jolud", "Jolud01", "Jolud02" };
			string[] blackBubbles = new string[0];

			if( Owner.Status == 0 )
			{
				Owner.FlyToInvertory();
				Owner.Enabled = false;
				Owner.Collected = true;
				util.StepProgress();
				// A name outside the three posts no inventory message, but the note update and
				// group check below still run.
				if( Owner.Name == "Jolud" )
					GameMap.Instance.AddScreenMessage( "inv_add:jelyd1.png, 27, 628" );
				else if( Owner.Name == "Jolud01" )
					GameMap.Instance.AddScreenMessage( "inv_add:jelyd2.png, 77, 629" );
				else if( Owner.Name == "Jolud02" )
					GameMap.Instance.AddScreenMessage( "inv_add:jelyd3.png, 55, 682" );
				util.AddSmallNote( "u2", "jolud", greenBubbles );
				if( util.IsAllItemsCollected( greenBubbles, blackBubbles ) )
				{
					util.ObjectHide( "Question_Tree" );
					util.RemoveNotes( "u2" );
					util.ObjectEnable( "Vedma_sc_0" );
					util.AvatarHelp( "give_jolud" );
				}
			}
		}
	}

	/// <summary>
	/// A single pickup with no group check. The first click while Status is 0 collects the owner,
	/// grants the item, enables "rainbow_0", adds notes v2 and v3 plus a line-break note v39, then
	/// steps progress.
	/// </summary>
	public class pila : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public pila( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			if( Owner.Status == 0 )
			{
				Owner.FlyToInvertory();
				Owner.Enabled = false;
				Owner.Collected = true;
				GameMap.Instance.AddScreenMessage( "inv_add:pila.png, 22, 651" );
				util.ObjectEnable( "rainbow_0" );
				string[] greenBubbles = { "pila_0" };
				util.AddSmallNote( "v2", "pila", greenBubbles );
				string[] blackBubbles = { "rainbow_0" };
				util.AddSmallNote( "v3", "rainbow", blackBubbles );
				util.AddSmallNote( "v39", "\n" );
				util.StepProgress();
				util.AvatarHelp( "pila_raduga" );
			}
		}
	}

	/// <summary>
	/// A three-stage dialogue keyed on Status, going 0 to 1 to 2 to 3. Every stage plays its line,
	/// hides "Question_Pugalo" and disables the owner, so each following stage needs the owner
	/// enabled again elsewhere. At Status 3 or above no branch matches and clicks do nothing.
	/// </summary>
	public class pugalo : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public pugalo( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			if( Owner.Status == 0 )
			{
				util.SayNPC( "pugalo", "pugalo1a" );
				Owner.Status = 1;
				util.ObjectHide( "Question_Pugalo" );
				Owner.Enabled = false;
				return;
			}
			else if( Owner.Status == 1 )
			{
				util.SayNPC( "pugalo", "pugalo2a" );
				Owner.Status = 2;
				util.ObjectHide( "Question_Pugalo" );
				Owner.Enabled = false;
				// Only the second stage removes the "wa" notes. Only the third stage gives the
				// inventory item and the "find_trap" help.
				util.RemoveNotes( "wa" );
				return;
			}
			else if( Owner.Status == 2 )
			{
				util.SayNPC( "pugalo", "pugalo3a" );
				Owner.Status = 3;
				util.ObjectHide( "Question_Pugalo" );
				util.AvatarHelp( "find_trap" );
				Owner.Enabled = false;
				GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:plan.png, 7, 621,plan" );
			}
		}
	}

	/// <summary>
	/// Two paths. In easy mode Status is ignored: every click collects the owner, and the method
	/// returns before the normal path. Otherwise a click collects only while Status is 0. Both
	/// completion branches grant the item, enable "kastrula_0", strike out note x1 and add the
	/// black note x2.
	/// </summary>
	public class morkovka : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public morkovka( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			string[] greenBubbles = { "Morkovka01_0", "Morkovka02_0", "Morkovka03_0", "Morkovka04_0", "Morkovka05_0", "Morkovka06_0", "Morkovka07_0" };
			string[] blackBubbles = new string[0];
			if( GameEntities.GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected();
				Owner.Enabled = false;
				util.StepProgress();
				util.AddSmallNoteEasyMode( "x1", "morkovka", greenBubbles );
				if( util.IsAllItemsCollectedEasyMode( greenBubbles, blackBubbles ) )
				{
					// Only the easy-mode branch calls CollectRestObjects on the seven-name group
					// before granting the item.
					util.CollectRestObjects( greenBubbles, true );
					GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:morkovka.png, 26, 635" );
					util.ObjectEnable( "kastrula_0" );
					util.StrikeoutNotes( "x1" );
					util.AddSmallBlackNote( "x2", "kastrula", 1 );
					util.AddSmallNote( "x29", "\n" );
					util.AvatarHelp( "place_morkovka" );
				}
				return;
			}
			else
				if( Owner.Status == 0 )
				{
					Owner.ObjectCollected();
					Owner.Enabled = false;
					util.StepProgress();
					util.AddSmallNote( "x1", "morkovka", greenBubbles );
					if( util.IsAllItemsCollected( greenBubbles, blackBubbles ) )
					{
						GameEntities.GameMap.Instance.AddScreenMessage( "inv_add:morkovka.png, 26, 635" );
						util.ObjectEnable( "kastrula_0" );
						util.StrikeoutNotes( "x1" );
						util.AddSmallBlackNote( "x2", "kastrula", 1 );
						util.AddSmallNote( "x29", "\n" );
						util.AvatarHelp( "place_morkovka" );
					}
				}
		}
	}

	/// <summary>
	/// Acts only when the cursor holds morkovka.png. It then takes that item from the inventory,
	/// shows "Morkovka-all_0", clears the x notes, disables itself and starts "l4telega_0" on a
	/// single trip along its path. Any other click just says "kastrula_error", and the owner stays
	/// enabled so the player can retry.
	/// </summary>
	public class kastrula : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public kastrula( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			if( GameMap.Instance.IsCursor( "morkovka.png" ) )
			{
				GameMap.Instance.AddScreenMessage( "inv_remove:morkovka.png" );
				util.ObjectShow( "Morkovka-all_0" );
				util.StrikeoutNote( "x2" );
				util.StrikeoutNote( "x03" );
				util.RemoveNotes( "x1" );
				util.RemoveNotes( "x2" );
				Owner.Enabled = false;
				util.StepProgress();
				util.AvatarHelp( "find_krem" );
				// If the name is missing or the object is not a HOCollected, the as-cast yields
				// null. The cart step is then skipped, although the steps above have already run.
				GameEntities.HOCollected telega = Entities.Instance.GetByName( "l4telega_0" ) as GameEntities.HOCollected;
				if( telega != null )
				{
					telega.MoveOnPath = GameEntities.MoveTypes.MoveOnce;
					telega.AddTimer();
				}
			}
			else
			{
				util.Say( "kastrula_error" );
			}
		}
	}

	/// <summary>
	/// Has no Status or Enabled check: each click that reaches it opens the "Krem" window.
	/// </summary>
	public class pogreb : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public pogreb( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			GameMap.Instance.ShowWindow( "Krem" );
		}
	}

	/// <summary>
	/// Completes a chain: kastrula sends this cart on its path once, and when its track finishes
	/// "pogreb_0" is enabled.
	/// </summary>
	public class telega : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public telega( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.TrackFinished += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						TrackFinished();
				};
		}

		public void TrackFinished()
		{
			util.ObjectEnable( "pogreb_0" );
		}
	}

	/// <summary>
	/// One of three handlers, with nojnici and verevka, that share one item group. Each strikes out
	/// its own note (z04, z08 or z06). Whichever click completes the group removes all three notes
	/// and shows the "use_trap" help.
	/// </summary>
	public class kletka : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public kletka( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			// This list is repeated verbatim in nojnici and verevka, and all three copies must
			// stay identical for the completion check to agree.
			string[] greenBubbles = { "kletka_0","nojnici01_0","verevka_0" };
			string[] blackBubbles = new string[0];

			if( Owner.Status == 0 )
			{
				Owner.FlyToInvertory();
				Owner.Enabled = false;
				Owner.Collected = true;
				util.StepProgress();
				util.StrikeoutNote( "z04" );
				GameMap.Instance.AddScreenMessage( "inv_add:kletka.png, 87, 632,trap" );
				if( util.IsAllItemsCollected( greenBubbles, blackBubbles ) )
				{
					util.RemoveNote( "z04" );
					util.RemoveNote( "z06" );
					util.RemoveNote( "z08" );
					util.AvatarHelp( "use_trap" );
				}
			}
		}
	}

	public class nojnici : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public nojnici( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			string[] greenBubbles = { "kletka_0","nojnici01_0","verevka_0" };
			string[] blackBubbles = new string[0];
			if( Owner.Status == 0 )
			{
				Owner.FlyToInvertory();
				Owner.Enabled = false;
				Owner.Collected = true;
				util.StepProgress();
				util.StrikeoutNote( "z08" );
				GameMap.Instance.AddScreenMessage( "inv_add:nojnici.png, 18, 678,trap" );
				if( util.IsAllItemsCollected( greenBubbles, blackBubbles ) )
				{
					util.RemoveNote( "z04" );
					util.RemoveNote( "z06" );
					util.RemoveNote( "z08" );
					util.AvatarHelp( "use_trap" );
				}
			}
		}
	}

	public class verevka : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public verevka( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			string[] greenBubbles = { "kletka_0","nojnici01_0","verevka_0" };
			string[] blackBubbles = new string[0];
			if( Owner.Status == 0 )
			{
				Owner.FlyToInvertory();
				Owner.Enabled = false;
				Owner.Collected = true;
				util.StepProgress();
				util.StrikeoutNote( "z06" );
				GameMap.Instance.AddScreenMessage( "inv_add:verevka.png, 23, 629,trap" );
				if( util.IsAllItemsCollected( greenBubbles, blackBubbles ) )
				{
					util.RemoveNote( "z04" );
					util.RemoveNote( "z06" );
					util.RemoveNote( "z08" );
					util.AvatarHelp( "use_trap" );
				}
			}
		}
	}

	/// <summary>
	/// Gates on Enabled rather than Status. The note lists the nine chickens, but the completion
	/// check uses the ten-name list that adds "Petyh_0". Collecting every chicken therefore
	/// completes the group only once "Petyh_0" is collected too.
	/// </summary>
	public class chicken : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public chicken( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			string[] greenBubbles = { "Chicken_0", "Chicken_1", "Chicken_2", "Chicken_3", "Chicken_4", "Chicken_5", "Chicken_6", "Chicken_7", "Chicken_8" };
			string[] blackBubbles = { "Petyh_0", "Chicken_0", "Chicken_1", "Chicken_2", "Chicken_3", "Chicken_4", "Chicken_5", "Chicken_6", "Chicken_7", "Chicken_8" };
			string[] blackBubbles2 = new string[0];

			if( Owner.Enabled )
			{
				Owner.ObjectCollected();
				util.StepProgress();
				util.AddSmallNote( "wb3", "chicken", greenBubbles );
				if( util.IsAllItemsCollected( blackBubbles, blackBubbles2 ) )
				{
					// This completion block is duplicated in petuh with the same ten-name check.
					// Whichever of the two handlers sees the group complete runs it, so edits must
					// be made in both places.
					GameMap.Instance.AddScreenMessage( "setCamera:MapCameraCurve_0,2" );
					util.Exec( "Skip hide" );
					util.RemoveNotes( "wb" );
					util.StrikeoutNote( "wa0" );
					util.ObjectEnable( "Pugalo_sc_0" );
					util.ObjectShow( "Question_Pugalo" );
					util.AvatarHelp( "speak_pugalo" );
				}
			}
		}
	}

	public class petuh : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public petuh( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		/// <summary>
		/// Collects the owner while it is enabled and strikes out note "wb2". It then runs the same
		/// group completion as chicken.
		/// </summary>
		public void Click()
		{
			string[] greenBubbles = { "Petyh_0", "Chicken_0", "Chicken_1", "Chicken_2", "Chicken_3", "Chicken_4", "Chicken_5", "Chicken_6", "Chicken_7", "Chicken_8" };
			string[] blackBubbles = new string[0];

			if( Owner.Enabled )
			{
				Owner.ObjectCollected();
				util.StepProgress();
				util.StrikeoutNote( "wb2" );
				if( util.IsAllItemsCollected( greenBubbles, blackBubbles ) )
				{
					GameMap.Instance.AddScreenMessage( "setCamera:MapCameraCurve_0,2" );
					util.Exec( "Skip hide" );
					util.RemoveNotes( "wb" );
					util.StrikeoutNote( "wa0" );
					util.ObjectEnable( "Pugalo_sc_0" );
					util.ObjectShow( "Question_Pugalo" );
					util.AvatarHelp( "speak_pugalo" );
				}
			}
		}
	}

	/// <summary>
	/// Status 0 enables and shows the "Pugalo" objects, growls, moves to Status 1 and sets "wolf_0"
	/// to status 7. Status 1 only growls again. Status 2 collects the owner, grants the item,
	/// prepares "Vedma_sc_0" with status 5 and strikes out the "w" notes. This class never sets
	/// Status to 2 itself.
	/// </summary>
	public class hvost : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.HOCollected __ownerEntity;

		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public hvost( GameEntities.HOCollected ownerEntity )
			: base( (Engine.EntitySystem.Entity)ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
				{
					if( Engine.EntitySystem.LogicSystemManager.Instance != null )
						Click();
				};
		}

		public void Click()
		{
			if( Owner.Status == 0 )
			{
				util.ObjectEnable( "Pugalo_sc_0" );
				util.ObjectShow( "Question_Pugalo" );
				util.SayNPC( "wolf", "rrrr" );
				Owner.Status = 1;
				util.ObjectSetStatus( "wolf_0", 7 );
				util.AvatarHelp( "speak_pugalo" );
				return;
			}
			else if( Owner.Status == 1 )
			{
				util.SayNPC( "wolf", "rrrr" );
				return;
			}
			else if( Owner.Status == 2 )
			{
				Owner.FlyToInvertory();
				Owner.Enabled = false;
				Owner.Collected = true;
				util.StepProgress();
				GameMap.Instance.AddScreenMessage( "inv_add:hvost.png, 35, 648" );
				util.AvatarHelp( "give_hvost" );
				util.ObjectEnable( "Vedma_sc_0" );
				util.ObjectShow( "Question_Vedma" );
				util.ObjectSetStatus( "Vedma_sc_0", 5 );
				util.StrikeoutNotes( "w" );
			}
		}
	}
}
