// Stand-in for the engine's UI controls: the control tree (children by name and by A\B path),
// positions and sizes as ScaleValues, visibility, colour multipliers, back colour and texture,
// attach/detach/tick, drawing through the GuiRenderer, and mouse and key routing.
//
// Coordinates: screen units run 0..1 across the screen on both axes. A control's rectangle is
// found from its parent's: Size and Position are converted to screen units by their ScaleType
// (see ScaleType), the alignments pick the anchor in the parent (Left/Top: the parent's
// left/top edge; Center: the control centred in the parent; Right/Bottom: the control's
// right/bottom edge on the parent's), and Position is added to that anchor. Local coordinates
// run 0..1 across the control itself.
//
// Input goes from the top of the tree down: a control's handler runs first and its base
// implementation hands the event to the children, the last drawn first; returning true stops
// it. Mouse buttons go only to children that have the mouse over them (or over one of their
// descendants); the MouseDown/MouseUp events fire after the children had the event, and a
// control with MouseCover set keeps the event from the controls below it.
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	public enum HorizontalAlign
	{
		Left,
		Center,
		Right,
	}

	public enum VerticalAlign
	{
		Top,
		Center,
		Bottom,
	}

	public class Control
	{
		/// <summary>The units of a ScaleValue.</summary>
		public enum ScaleType
		{
			/// <summary>Fractions of the parent's size (0..1).</summary>
			Parent,
			/// <summary>Fractions of the screen (0..1).</summary>
			Screen,
			/// <summary>Fractions of the screen on each axis, as Screen.</summary>
			HorzByScreenVertByScreen,
			/// <summary>Fractions of the screen, as Screen.</summary>
			Relative,
			/// <summary>Fractions of the screen, as Screen: the layout follows the resolution.</summary>
			ScaleByResolution,
			/// <summary>Screen pixels.</summary>
			Pixels,
			/// <summary>Screen pixels, as Pixels.</summary>
			Real,
			/// <summary>Pixels of the parent's back texture, stretched as the texture is over the parent; screen pixels when the parent has none.</summary>
			Texture,
			/// <summary>Percents of the parent's size (0..100).</summary>
			Percents,
		}

		public struct ScaleValue
		{
			ScaleType type;
			Vec2 value;

			public ScaleValue( ScaleType type, Vec2 value )
			{
				this.type = type;
				this.value = value;
			}

			public ScaleType Type
			{
				get { return type; }
				set { type = value; }
			}

			public Vec2 Value
			{
				get { return value; }
				set { this.value = value; }
			}

			public override string ToString()
			{
				return string.Format( "{0} {1}", type, value );
			}
		}

		public delegate void DefaultEventDelegate( Control sender );
		public delegate void MouseButtonDelegate( Control sender, EMouseButtons button );

		string name = "";
		Control parent;
		ControlCollection controls;
		ScaleValue position = new ScaleValue( ScaleType.Parent, new Vec2( 0, 0 ) );
		ScaleValue size = new ScaleValue( ScaleType.Parent, new Vec2( 1, 1 ) );
		HorizontalAlign horizontalAlign = HorizontalAlign.Left;
		VerticalAlign verticalAlign = VerticalAlign.Top;
		bool visible = true;
		bool enable = true;
		bool topMost;
		bool mouseCover;
		bool capture;
		ColorValue colorMultiplier = new ColorValue( 1, 1, 1, 1 );
		ColorValue backColor = new ColorValue( 0, 0, 0, 0 );
		Texture backTexture;
		Rect backTextureCoord = new Rect( 0, 0, 1, 1 );
		string text = "";
		object userData;
		float time;
		Rect? screenClipRectangle;

		internal bool attached;
		bool created;
		bool shouldDetach;
		bool mouseOver;

		public event MouseButtonDelegate MouseDown;
		public event MouseButtonDelegate MouseUp;
		public event DefaultEventDelegate MouseMove;
		public event DefaultEventDelegate MouseEnter;
		public event DefaultEventDelegate MouseLeave;

		public Control()
		{
			controls = new ControlCollection( this );
		}

		public string Name
		{
			get { return name; }
			set { name = value != null ? value : ""; }
		}

		public Control Parent
		{
			get { return parent; }
		}

		internal void SetParent( Control value )
		{
			parent = value;
		}

		public ControlCollection Controls
		{
			get { return controls; }
		}

		public ScaleValue Position
		{
			get { return position; }
			set { position = value; }
		}

		public ScaleValue Size
		{
			get { return size; }
			set { size = value; }
		}

		public HorizontalAlign HorizontalAlign
		{
			get { return horizontalAlign; }
			set { horizontalAlign = value; }
		}

		public VerticalAlign VerticalAlign
		{
			get { return verticalAlign; }
			set { verticalAlign = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public bool Enable
		{
			get { return enable; }
			set { enable = value; }
		}

		/// <summary>Drawn above its siblings that are not top-most, and first to get the input.</summary>
		public bool TopMost
		{
			get { return topMost; }
			set { topMost = value; }
		}

		/// <summary>Keeps the mouse from the controls below this one.</summary>
		public bool MouseCover
		{
			get { return mouseCover; }
			set { mouseCover = value; }
		}

		/// <summary>While set, the mouse goes to this control wherever it is.</summary>
		public bool Capture
		{
			get { return capture; }
			set
			{
				capture = value;
				ControlManager manager = GetControlManager();
				if( manager != null )
					manager.SetCapture( this, value );
			}
		}

		public ColorValue ColorMultiplier
		{
			get { return colorMultiplier; }
			set { colorMultiplier = value; }
		}

		public ColorValue BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Texture BackTexture
		{
			get { return backTexture; }
			set { backTexture = value; }
		}

		/// <summary>The part of the back texture drawn, in texture coordinates (0..1).</summary>
		public Rect BackTextureCoord
		{
			get { return backTextureCoord; }
			set { backTextureCoord = value; }
		}

		public string Text
		{
			get { return text; }
			set
			{
				string newText = value != null ? value : "";
				if( newText == text )
					return;
				text = newText;
				OnTextChanged();
			}
		}

		internal virtual void OnTextChanged()
		{
		}

		public object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>Seconds since the control was attached (or since ResetTime).</summary>
		public float Time
		{
			get { return time; }
		}

		public void ResetTime()
		{
			time = 0;
		}

		/// <summary>The mouse in the control's local coordinates (0..1 across the control).</summary>
		public Vec2 MousePosition
		{
			get { return ScreenToLocal( ScreenMousePosition ); }
		}

		internal static Vec2 ScreenMousePosition
		{
			get { return EngineApp.Instance != null ? EngineApp.Instance.MousePosition : new Vec2( 0, 0 ); }
		}

		// Tree

		internal ControlManager GetControlManager()
		{
			Control control = this;
			while( control.parent != null )
				control = control.parent;
			return control as ControlManager;
		}

		/// <summary>Removes the control from its parent at the next tick.</summary>
		public void SetShouldDetach()
		{
			shouldDetach = true;
		}

		internal bool ShouldDetach
		{
			get { return shouldDetach; }
			set { shouldDetach = value; }
		}

		internal void CallAttach()
		{
			if( attached )
				return;
			attached = true;
			if( !created )
			{
				created = true;
				OnCreate();
			}
			OnAttach();
			foreach( Control child in controls.ToArray() )
			{
				if( child.parent == this )
					child.CallAttach();
			}
		}

		internal void CallDetach()
		{
			if( !attached )
				return;
			OnDetach();
			foreach( Control child in controls.ToArray() )
				child.CallDetach();
			ControlManager manager = GetControlManager();
			if( manager != null )
				manager.ForgetControl( this );
			attached = false;
			mouseOver = false;
		}

		/// <summary>Called once, before the control is first attached.</summary>
		protected virtual bool OnCreate()
		{
			return true;
		}

		/// <summary>Called when the control joins a tree under a ControlManager.</summary>
		protected virtual void OnAttach()
		{
		}

		protected virtual void OnDetach()
		{
		}

		internal void CallControlAttach( Control control )
		{
			OnControlAttach( control );
		}

		internal void CallControlDetach( Control control )
		{
			OnControlDetach( control );
		}

		protected virtual void OnControlAttach( Control control )
		{
		}

		protected virtual void OnControlDetach( Control control )
		{
		}

		// Tick

		internal void CallTick( float delta )
		{
			time += delta;
			OnTick( delta );
		}

		protected virtual void OnTick( float delta )
		{
			foreach( Control child in controls.ToArray() )
			{
				if( child.parent == this )
					child.CallTick( delta );
			}
		}

		// Coordinates

		internal static Vec2 ScreenPixels
		{
			get
			{
				Vec2i size = GuiRenderer.CurrentScreenPixels;
				return new Vec2( Math.Max( 1, size.X ), Math.Max( 1, size.Y ) );
			}
		}

		/// <summary>A value in screen units, for a container of the given screen size and back texture.</summary>
		internal static Vec2 ValueToScreen( ScaleValue value, Vec2 containerSize, Texture containerTexture )
		{
			Vec2 v = value.Value;
			switch( value.Type )
			{
			case ScaleType.Parent:
				return new Vec2( v.X * containerSize.X, v.Y * containerSize.Y );
			case ScaleType.Percents:
				return new Vec2( v.X * 0.01f * containerSize.X, v.Y * 0.01f * containerSize.Y );
			case ScaleType.Pixels:
			case ScaleType.Real:
				{
					Vec2 pixels = ScreenPixels;
					return new Vec2( v.X / pixels.X, v.Y / pixels.Y );
				}
			case ScaleType.Texture:
				if( containerTexture != null && containerTexture.SourceSize.X > 0 && containerTexture.SourceSize.Y > 0 )
				{
					return new Vec2( v.X / containerTexture.SourceSize.X * containerSize.X,
						v.Y / containerTexture.SourceSize.Y * containerSize.Y );
				}
				else
				{
					Vec2 pixels = ScreenPixels;
					return new Vec2( v.X / pixels.X, v.Y / pixels.Y );
				}
			default:
				return v;
			}
		}

		public Rect GetScreenRectangle()
		{
			Rect parentRect = parent != null ? parent.GetScreenRectangle() : new Rect( 0, 0, 1, 1 );
			Texture parentTexture = parent != null ? parent.backTexture : null;
			Vec2 parentSize = parentRect.GetSize();
			Vec2 s = ValueToScreen( size, parentSize, parentTexture );
			Vec2 offset = ValueToScreen( position, parentSize, parentTexture );

			float x;
			if( horizontalAlign == HorizontalAlign.Center )
				x = parentRect.Left + ( parentSize.X - s.X ) * 0.5f;
			else if( horizontalAlign == HorizontalAlign.Right )
				x = parentRect.Right - s.X;
			else
				x = parentRect.Left;
			float y;
			if( verticalAlign == VerticalAlign.Center )
				y = parentRect.Top + ( parentSize.Y - s.Y ) * 0.5f;
			else if( verticalAlign == VerticalAlign.Bottom )
				y = parentRect.Bottom - s.Y;
			else
				y = parentRect.Top;
			x += offset.X;
			y += offset.Y;
			return new Rect( x, y, x + s.X, y + s.Y );
		}

		public Vec2 GetScreenPosition()
		{
			return GetScreenRectangle().LeftTop;
		}

		public Vec2 GetScreenSize()
		{
			return GetScreenRectangle().GetSize();
		}

		public Vec2 LocalToScreen( Vec2 local )
		{
			Rect rect = GetScreenRectangle();
			Vec2 s = rect.GetSize();
			return new Vec2( rect.Left + local.X * s.X, rect.Top + local.Y * s.Y );
		}

		public Vec2 ScreenToLocal( Vec2 screen )
		{
			Rect rect = GetScreenRectangle();
			Vec2 s = rect.GetSize();
			return new Vec2( s.X != 0 ? ( screen.X - rect.Left ) / s.X : 0, s.Y != 0 ? ( screen.Y - rect.Top ) / s.Y : 0 );
		}

		/// <summary>A value (an offset) in this control's local coordinates (0..1 across the control).</summary>
		public Vec2 GetLocalOffsetByValue( ScaleValue value )
		{
			Vec2 s = GetScreenSize();
			Vec2 screen = ValueToScreen( value, s, backTexture );
			return new Vec2( s.X != 0 ? screen.X / s.X : 0, s.Y != 0 ? screen.Y / s.Y : 0 );
		}

		public ColorValue GetTotalColorMultiplier()
		{
			if( parent != null )
				return colorMultiplier * parent.GetTotalColorMultiplier();
			return colorMultiplier;
		}

		// Drawing

		/// <summary>Clips what the control and its children draw to a screen rectangle.</summary>
		public void SetScreenClipRectangle( Rect rectangle )
		{
			screenClipRectangle = rectangle;
		}

		public void EnableCustomShaderMode( bool enable, string fileName, object textures, List<GuiRenderer.CustomShaderModeParameter> parameters )
		{
		}

		public void DisableCustomShaderMode()
		{
		}

		/// <summary>The children in drawing order: those not top-most first, each group in list order.</summary>
		internal List<Control> GetDrawOrder()
		{
			List<Control> order = new List<Control>( controls.Count );
			foreach( Control child in controls )
			{
				if( !child.topMost )
					order.Add( child );
			}
			foreach( Control child in controls )
			{
				if( child.topMost )
					order.Add( child );
			}
			return order;
		}

		/// <summary>The children in input order: the last drawn first.</summary>
		internal List<Control> GetInputOrder()
		{
			List<Control> order = GetDrawOrder();
			order.Reverse();
			return order;
		}

		internal void CallRenderUI( GuiRenderer renderer )
		{
			if( !visible )
				return;
			bool clip = screenClipRectangle.HasValue;
			if( clip )
				renderer.PushClipRectangle( screenClipRectangle.Value );
			OnBeforeRenderUIWithChildren( renderer );
			OnRenderUI( renderer );
			foreach( Control child in GetDrawOrder() )
				child.CallRenderUI( renderer );
			OnAfterRenderUIWithChildren( renderer );
			if( clip )
				renderer.PopClipRectangle();
		}

		protected virtual void OnBeforeRenderUIWithChildren( GuiRenderer renderer )
		{
		}

		protected virtual void OnAfterRenderUIWithChildren( GuiRenderer renderer )
		{
		}

		/// <summary>Draws the back colour and the back texture over the control's rectangle.</summary>
		protected virtual void OnRenderUI( GuiRenderer renderer )
		{
			Rect rect = GetScreenRectangle();
			ColorValue total = GetTotalColorMultiplier();
			if( backColor.Alpha > 0 )
				renderer.AddQuad( rect, new Rect( 0, 0, 1, 1 ), null, backColor * total );
			if( backTexture != null )
				renderer.AddQuad( rect, backTextureCoord, backTexture, total );
		}

		// Mouse

		internal bool IsMouseInside()
		{
			return GetScreenRectangle().IsContainsPoint( ScreenMousePosition );
		}

		/// <summary>Whether the mouse is over the control or one of its visible descendants.</summary>
		internal bool IsMouseInsideTree()
		{
			if( IsMouseInside() )
				return true;
			foreach( Control child in controls )
			{
				if( child.visible && child.IsMouseInsideTree() )
					return true;
			}
			return false;
		}

		/// <summary>A disabled control still hears of mouse buttons (the game's handlers check Enable); a disabled button doesn't click.</summary>
		internal bool CallMouseDown( EMouseButtons button )
		{
			if( !visible )
				return false;
			return OnMouseDown( button );
		}

		/// <summary>A disabled control still hears of mouse buttons (the game's handlers check Enable); a disabled button doesn't click.</summary>
		internal bool CallMouseUp( EMouseButtons button )
		{
			if( !visible )
				return false;
			return OnMouseUp( button );
		}

		internal bool CallMouseWheel( int delta )
		{
			if( !visible || !enable )
				return false;
			return OnMouseWheel( delta );
		}

		internal void CallMouseMove()
		{
			if( !visible )
				return;
			OnMouseMove();
		}

		protected virtual bool OnMouseDown( EMouseButtons button )
		{
			foreach( Control child in GetInputOrder() )
			{
				if( child.parent == this && child.visible && child.IsMouseInsideTree() )
				{
					if( child.CallMouseDown( button ) )
						return true;
				}
			}
			if( IsMouseInside() )
			{
				if( MouseDown != null )
					MouseDown( this, button );
				if( mouseCover )
					return true;
			}
			return false;
		}

		protected virtual bool OnMouseUp( EMouseButtons button )
		{
			foreach( Control child in GetInputOrder() )
			{
				if( child.parent == this && child.visible && child.IsMouseInsideTree() )
				{
					if( child.CallMouseUp( button ) )
						return true;
				}
			}
			if( IsMouseInside() )
			{
				if( MouseUp != null )
					MouseUp( this, button );
				if( mouseCover )
					return true;
			}
			return false;
		}

		protected virtual bool OnMouseWheel( int delta )
		{
			foreach( Control child in GetInputOrder() )
			{
				if( child.parent == this && child.visible && child.enable && child.IsMouseInsideTree() )
				{
					if( child.CallMouseWheel( delta ) )
						return true;
				}
			}
			return mouseCover && IsMouseInside();
		}

		/// <summary>Every visible control hears of mouse moves; MouseEnter, MouseLeave and MouseMove fire by the control's rectangle.</summary>
		protected virtual void OnMouseMove()
		{
			bool inside = enable && IsMouseInside();
			if( inside != mouseOver )
			{
				mouseOver = inside;
				if( inside )
				{
					if( MouseEnter != null )
						MouseEnter( this );
				}
				else
				{
					if( MouseLeave != null )
						MouseLeave( this );
				}
			}
			if( inside && MouseMove != null )
				MouseMove( this );
			foreach( Control child in controls.ToArray() )
			{
				if( child.parent == this )
					child.CallMouseMove();
			}
		}

		internal bool IsMouseOver
		{
			get { return mouseOver; }
		}

		// Keys

		internal bool CallKeyDown( KeyEvent e )
		{
			if( !visible || !enable )
				return false;
			return OnKeyDown( e );
		}

		internal bool CallKeyUp( KeyEvent e )
		{
			if( !visible || !enable )
				return false;
			return OnKeyUp( e );
		}

		internal bool CallKeyPress( KeyPressEvent e )
		{
			if( !visible || !enable )
				return false;
			return OnKeyPress( e );
		}

		protected virtual bool OnKeyDown( KeyEvent e )
		{
			foreach( Control child in GetInputOrder() )
			{
				if( child.parent == this && child.CallKeyDown( e ) )
					return true;
			}
			return false;
		}

		protected virtual bool OnKeyUp( KeyEvent e )
		{
			foreach( Control child in GetInputOrder() )
			{
				if( child.parent == this && child.CallKeyUp( e ) )
					return true;
			}
			return false;
		}

		protected virtual bool OnKeyPress( KeyPressEvent e )
		{
			foreach( Control child in GetInputOrder() )
			{
				if( child.parent == this && child.CallKeyPress( e ) )
					return true;
			}
			return false;
		}

		public override string ToString()
		{
			return string.Format( "{0} \"{1}\"", GetType().Name, name );
		}
	}

	/// <summary>The children of a control, in drawing order.</summary>
	public class ControlCollection : IEnumerable<Control>
	{
		Control owner;
		List<Control> list = new List<Control>();

		internal ControlCollection( Control owner )
		{
			this.owner = owner;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public Control this[ int index ]
		{
			get { return list[ index ]; }
		}

		/// <summary>The child of that name, or by a path of names "A\B" (or "A/B") the descendant; null when there is none.</summary>
		public Control this[ string name ]
		{
			get
			{
				if( name == null )
					return null;
				int separator = name.IndexOfAny( new char[] { '\\', '/' } );
				if( separator < 0 )
				{
					foreach( Control control in list )
					{
						if( control.Name == name )
							return control;
					}
					return null;
				}
				Control first = this[ name.Substring( 0, separator ) ];
				if( first == null )
					return null;
				return first.Controls[ name.Substring( separator + 1 ) ];
			}
		}

		internal Control[] ToArray()
		{
			return list.ToArray();
		}

		public void Add( Control control )
		{
			if( control == null )
				throw new ArgumentNullException( "control" );
			if( control.Parent != null )
				control.Parent.Controls.Remove( control );
			control.ShouldDetach = false;
			list.Add( control );
			control.SetParent( owner );
			if( owner.attached )
			{
				// A window that fails to open (its layout missing, say) is reported and stays closed.
				try
				{
					control.CallAttach();
				}
				catch( Exception e )
				{
					Log.Error( "Control: {0} could not be opened ({1}).", control.GetType().Name, e.Message );
					list.Remove( control );
					control.SetParent( null );
					return;
				}
			}
			owner.CallControlAttach( control );
		}

		public bool Remove( Control control )
		{
			if( control == null || !list.Contains( control ) )
				return false;
			control.CallDetach();
			list.Remove( control );
			control.SetParent( null );
			owner.CallControlDetach( control );
			return true;
		}

		/// <summary>Moves the child to the end of the list: drawn last among its group.</summary>
		public void BringToFront( Control control )
		{
			if( list.Remove( control ) )
				list.Add( control );
		}

		/// <summary>Moves the child to the start of the list: drawn first.</summary>
		public void SendToBack( Control control )
		{
			if( list.Remove( control ) )
				list.Insert( 0, control );
		}

		public IEnumerator<Control> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
