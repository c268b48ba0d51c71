using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using GameCommon;
using GameEntities;

namespace Game
{
	/// <summary>
	/// Picture-placing puzzle: each "X_ico" child of the root is picked up with the left button and
	/// dropped, with a second left click, on its slot "X". A right click puts the held icon back.
	/// The puzzle completes when every icon that has a slot is placed. Root "PicturesPuzzle", or
	/// the root of the layout given by the caller (e.g. "KartinkiPuzzle.gui").
	/// </summary>
	// Follows KartinaWindow, with the root taken from the layout and the icon count from its slots.
	public class PicturesWindow : PuzzleTemplate
	{
		/// <summary>
		/// Icons placed so far, and icons that have a slot.
		/// </summary>
		int items = 0;
		int itemsCount = 0;

		/// <summary>
		/// Icon following the mouse, or null, and where it was picked up.
		/// </summary>
		Control cursor = null;
		Control.ScaleValue origPos = new Control.ScaleValue();

		public PicturesWindow()
		{
			resourceName = @"Gui\MyGUI\PicturesPuzzle.gui";
		}

		public PicturesWindow( string a_resource )
			: base( a_resource )
		{
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			// Shown at once, without the fade-in: the fade sets every child's alpha each tick and
			// would show the empty slots.
			m_extraPos = m_origPos;
			MoveWindow( 0 );
			m_status = WindowStatus.WindowShown;
			ColorMultiplier = new ColorValue( 1, 1, 1 );

			foreach( Control c in Controls[Name].Controls )
			{
				if( !c.Name.EndsWith( "_ico" ) )
					continue;

				Control slot = Controls[Name].Controls[c.Name.Substring( 0, c.Name.Length - 4 )];
				if( slot == null )
					continue;

				itemsCount++;
				// An empty slot is transparent; a filled one is full white.
				slot.ColorMultiplier = new ColorValue( 1, 1, 1, 0 );

				c.MouseDown += delegate( Control sender, EMouseButtons button )
				{
					if( button == EMouseButtons.Right )
					{
						if( cursor != null )
						{
							cursor.Position = origPos;
							cursor.TopMost = false;
						}
						cursor = null;
						return;
					}

					Vec2 pos = EngineApp.Instance.MousePosition;
					if( button != EMouseButtons.Left || !GetScreenRectangle().IsContainsPoint( pos ) )
						return;

					if( cursor == null )
					{
						cursor = sender;
						origPos = sender.Position;
						sender.TopMost = true;
					}
					else if( cursor == sender && slot.GetScreenRectangle().IsContainsPoint( pos ) )
					{
						// The held icon sits under the mouse, so the drop is its own click over
						// its slot. A drop anywhere else keeps it held.
						slot.ColorMultiplier = new ColorValue( 1, 1, 1 );
						cursor.TopMost = false;
						cursor.Visible = false;
						cursor = null;
						items++;
						TestForComplite();
					}
				};
			}
		}

		protected override void OnMouseMove()
		{
			if( cursor != null )
			{
				// The held icon is centred on the mouse: its offset from the root's top left
				// corner, in screen units.
				Vec2 size = cursor.GetScreenSize();
				size *= 0.5f;
				Vec2 pos = EngineApp.Instance.MousePosition - size - cursor.Parent.GetScreenPosition();
				cursor.Position = new Control.ScaleValue( Control.ScaleType.ScaleByResolution, pos );
			}
			base.OnMouseMove();
		}

		protected virtual bool TestForComplite()
		{
			if( items == itemsCount )
			{
				PuzzleComplete();
				return true;
			}
			return false;
		}
	}
}
