// Stand-in for the engine's list box and combo box. The list box draws its items one under
// another (a line of the default font each) and a left click on an item selects it; the combo
// box shows the selected item (or TextIfNoSelection) and a left click selects the next item.
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	public class ListBox : Control
	{
		List<object> items = new List<object>();
		int selectedIndex = -1;

		public List<object> Items
		{
			get { return items; }
		}

		/// <summary>The selected item's index; -1 when none is (or the list no longer has it).</summary>
		public int SelectedIndex
		{
			get { return selectedIndex >= 0 && selectedIndex < items.Count ? selectedIndex : -1; }
			set { selectedIndex = value >= 0 && value < items.Count ? value : -1; }
		}

		public object SelectedItem
		{
			get
			{
				int index = SelectedIndex;
				return index != -1 ? items[ index ] : null;
			}
		}

		static float ItemHeight
		{
			get
			{
				GuiRenderer renderer = EngineApp.Instance != null ? EngineApp.Instance.ScreenGuiRenderer : null;
				return renderer != null && renderer.DefaultFont != null ? renderer.DefaultFont.Height : 0.03f;
			}
		}

		/// <summary>A left click inside the control: selects the item under the mouse.</summary>
		protected virtual void OnItemClick()
		{
			int index = (int)( ( ScreenMousePosition.Y - GetScreenRectangle().Top ) / ItemHeight );
			if( index >= 0 && index < items.Count )
				SelectedIndex = index;
		}

		protected override bool OnMouseDown( EMouseButtons button )
		{
			bool handled = base.OnMouseDown( button );
			if( !IsMouseInside() )
				return handled;
			if( button == EMouseButtons.Left )
				OnItemClick();
			return true;
		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI( renderer );
			RenderItems( renderer );
		}

		protected virtual void RenderItems( GuiRenderer renderer )
		{
			Rect rect = GetScreenRectangle();
			ColorValue total = GetTotalColorMultiplier();
			for( int n = 0; n < items.Count; n++ )
			{
				float top = rect.Top + n * ItemHeight;
				if( top + ItemHeight > rect.Bottom + 0.0001f )
					break;
				if( n == SelectedIndex )
					renderer.AddQuad( new Rect( rect.Left, top, rect.Right, top + ItemHeight ), new ColorValue( 1, 1, 1, 0.3f ) * total );
				renderer.AddText( null, items[ n ] != null ? items[ n ].ToString() : "", new Vec2( rect.Left, top ),
					HorizontalAlign.Left, VerticalAlign.Top, total );
			}
		}
	}

	public class ComboBox : ListBox
	{
		string textIfNoSelection = "";

		/// <summary>The text shown while no item is selected.</summary>
		public string TextIfNoSelection
		{
			get { return textIfNoSelection; }
			set { textIfNoSelection = value != null ? value : ""; }
		}

		/// <summary>There is no drop-down: a click selects the next item.</summary>
		protected override void OnItemClick()
		{
			if( Items.Count != 0 )
				SelectedIndex = ( SelectedIndex + 1 ) % Items.Count;
		}

		protected override void RenderItems( GuiRenderer renderer )
		{
			Rect rect = GetScreenRectangle();
			object item = SelectedItem;
			renderer.AddText( null, item != null ? item.ToString() : textIfNoSelection, new Vec2( rect.Left, rect.GetCenter().Y ),
				HorizontalAlign.Left, VerticalAlign.Center, GetTotalColorMultiplier() );
		}
	}
}
