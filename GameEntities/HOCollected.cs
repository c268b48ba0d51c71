using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// An object of a hidden-object level that the player can click: a thing to find, a character,
	/// a machine. Its level logic reacts to Click and DoAction and keeps its step in Status. The
	/// level window picks it under the cursor while it is visible and enabled, and gives hints on
	/// the visible, enabled, not yet collected object of the highest HelpIndex.
	/// </summary>
	public class HOCollected : Dynamic
	{
		public delegate void ClickDelegate( Dynamic entity );
		public delegate void DoActionDelegate( Dynamic entity );

		/// <summary>Raised when the player clicks the object.</summary>
		public event ClickDelegate Click;
		/// <summary>Raised when something of the game sets the object going (doAction).</summary>
		public event DoActionDelegate DoAction;

		[FieldSerialize]
		int status;

		[FieldSerialize]
		bool enabled = true;

		[FieldSerialize]
		bool collected;

		[FieldSerialize]
		int helpIndex;

		[FieldSerialize]
		bool disableGlow;

		/// <summary>The cursor shown over the object (a file of HO\Cursors without its extension).</summary>
		[FieldSerialize]
		string cursorType = "Standart-Click";

		[FieldSerialize]
		string animationName = "";

		[FieldSerialize]
		bool animationLoop;

		[FieldSerialize]
		float horizontalValue;

		[FieldSerialize]
		float verticalValue;

		[FieldSerialize]
		bool isMagnetic;

		bool animationEnabled = true;
		HOHelp help;

		public HOCollected()
		{
		}

		/// <summary>The object's step in its level logic.</summary>
		public int Status
		{
			get { return status; }
			set { status = value; }
		}

		/// <summary>Whether the player can click the object.</summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>Whether the player has found the object.</summary>
		public bool Collected
		{
			get { return collected; }
			set
			{
				collected = value;
				if( collected && help != null )
				{
					help.HideHelp();
					help = null;
				}
			}
		}

		/// <summary>The hint order: the highest is hinted first; below 0 the object is never hinted.</summary>
		public int HelpIndex
		{
			get { return helpIndex; }
			set { helpIndex = value; }
		}

		/// <summary>The hint marker shown on the object, if any.</summary>
		public HOHelp Help
		{
			get { return help; }
			set { help = value; }
		}

		/// <summary>Whether the object is left out of the glow under the cursor.</summary>
		public bool DisableGlow
		{
			get { return disableGlow; }
			set { disableGlow = value; }
		}

		/// <summary>Whether a crane's magnet can lift the object.</summary>
		public bool IsMagnetic
		{
			get { return isMagnetic; }
			set { isMagnetic = value; }
		}

		/// <summary>The player clicked the object.</summary>
		public void OnClick()
		{
			if( Click != null )
				Click( this );
		}

		/// <summary>Sets the object going: its logic's DoAction runs.</summary>
		public void doAction()
		{
			if( DoAction != null )
				DoAction( this );
		}

		/// <summary>The player found the object: it is collected and leaves the scene.</summary>
		public void ObjectCollected()
		{
			Collected = true;
			Enabled = false;
			Visible = false;
		}

		/// <summary>The point a hint is shown at.</summary>
		public virtual Vec3 GetPosition()
		{
			return Position;
		}

		/// <summary>The cursor file (in HO\Cursors, without its extension) shown over the object.</summary>
		public string GetCursorType()
		{
			//while an inventory item is held the cursor stays the dragging one
			if( GameMap.Instance != null && GameMap.Instance.Cursor != "none" )
				return "Move";
			return cursorType;
		}

		/// <summary>
		/// The precise test of the ray against the object (its bounds): the point where the ray
		/// enters them and its distance from the ray's origin.
		/// </summary>
		public bool OnGetEditorSelectionByRay1( Ray ray, out Vec3 position, out float distance )
		{
			position = Vec3.Zero;
			distance = 0;

			float enter;
			if( !MapBounds.RayIntersection( ray, out enter ) )
				return false;

			position = ray.GetPointOnRay( enter );
			distance = ( ray.Direction * enter ).Length();
			return true;
		}

		/// <summary>Plays the animation of the name, looped. There are no meshes: only the name is kept.</summary>
		public bool SetAnimation( string name )
		{
			return SetAnimation( name, true );
		}

		/// <summary>Plays the animation of the name, looped or once. There are no meshes: only the name is kept.</summary>
		public bool SetAnimation( string name, bool loop )
		{
			animationName = name ?? "";
			animationLoop = loop;
			return true;
		}

		/// <summary>Pauses (while the object glows) or resumes the object's animation.</summary>
		public void EnableAnimation( bool enable )
		{
			animationEnabled = enable;
		}

		/// <summary>The attached mesh of the alias, or null.</summary>
		public MapObjectAttachedMesh GetAttachedMeshByAlias( string alias )
		{
			foreach( MapObjectAttachedObject attachedObject in AttachedObjects )
			{
				MapObjectAttachedMesh mesh = attachedObject as MapObjectAttachedMesh;
				if( mesh != null && mesh.Alias == alias )
					return mesh;
			}
			return null;
		}

		// Aiming, for the objects the player aims and fires with a control panel

		/// <summary>The horizontal aim, in degrees.</summary>
		public float HorizontalValue
		{
			get { return horizontalValue; }
			set { SetHorizontalValue( value ); }
		}

		/// <summary>The vertical aim, in degrees.</summary>
		public float VerticalValue
		{
			get { return verticalValue; }
			set { SetVerticalValue( value ); }
		}

		public void SetHorizontalValue( float value )
		{
			horizontalValue = ClampHorizontalValue( value );
		}

		public void SetVerticalValue( float value )
		{
			verticalValue = ClampVerticalValue( value );
		}

		/// <summary>The horizontal aim the object takes for the value asked (its limits).</summary>
		protected virtual float ClampHorizontalValue( float value )
		{
			return value;
		}

		/// <summary>The vertical aim the object takes for the value asked (its limits).</summary>
		protected virtual float ClampVerticalValue( float value )
		{
			return value;
		}

		/// <summary>
		/// Fires along the aim: the first other object of the game on the line of fire is hit. The
		/// aim turns the object's forward axis by HorizontalValue (yaw) and VerticalValue (pitch).
		/// </summary>
		public virtual void Fire()
		{
			if( Map.Instance == null )
				return;

			Quat aim = Rotation * new Angles( 0, -verticalValue, horizontalValue ).ToQuat();
			Ray ray = new Ray( Position, aim * Vec3.XAxis * FireDistance );

			Dynamic target = null;
			float targetScale = 0;
			Map.Instance.GetObjects( ray, delegate( MapObject obj, float scale )
			{
				Dynamic dynamic = obj as Dynamic;
				if( dynamic == null || dynamic == this || !dynamic.Visible )
					return true;
				target = dynamic;
				targetScale = scale;
				return false;
			} );

			if( target != null )
				target.OnHitBullet( ray.GetPointOnRay( targetScale ) );
		}

		/// <summary>The reach of a shot, in world units.</summary>
		protected virtual float FireDistance
		{
			get { return 1000; }
		}
	}
}
