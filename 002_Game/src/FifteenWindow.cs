/*
 * Runs a sliding-tile puzzle in which the PieceHelper control acts as the empty slot. OnAttach
 * records each Piece control's starting position as the solved layout, then shuffles the pieces by
 * repeatedly swapping the helper with pieces within reach. A click moves the helper at once into
 * the clicked piece's place, and OnTick slides the piece toward the helper's old place. When the
 * slide ends, TestForComplite compares every piece with the recorded layout.
 */
using System.Collections.Generic;

using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// Окно диалога для той самой головоломки с картинкой.
	/// </summary>
	public class FifteenWindow : PuzzleTemplate
	{
		/// <summary>
		/// Name and starting position of one piece, captured before the shuffle.
		/// </summary>
		private struct PIECE_POS
		{
			public string			name;
			public Control.ScaleValue	pos;
		}

		private Control helperItem = null;
		/// <summary>
		/// Piece that is currently sliding. While it is set, both swap methods do nothing, so
		/// clicks during an animation are ignored.
		/// </summary>
		private Control controlledItem = null;
		private Vec2 srcPos = new Vec2( 0, 0 );
		private Vec2 destPos = new Vec2( 0, 0 );
		private float coef = 0;
		/// <summary>
		/// Maximum distance for two controls to count as neighbours. OnAttach replaces it with the
		/// helper's width plus 2: a width of 73 gives 75, so a side neighbour 73 away swaps but a
		/// diagonal one about 103 away does not.
		/// </summary>
		private float ras = 75;
		private List<PIECE_POS> memPos = new List<PIECE_POS>();

		public FifteenWindow()
		{
			resourceName = "Gui\\MyGUI\\FifteenPuzzle.gui";
		}

		public FifteenWindow( string a_resource )
		{
			resourceName = resourcePath + a_resource;
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			helperItem = window.Controls["PieceHelper"];
			ras = helperItem.Size.Value.X + 2;
			foreach( Control c in Controls["FifteenPuzzle"].Controls )
			{
				if( c.Name.StartsWith( "Piece" ) )
				{
					c.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 mpp = EngineApp.Instance.MousePosition;
						if( GetScreenRectangle().IsContainsPoint( mpp ) && button == EMouseButtons.Left )
						{
							SwapSafe( helperItem, sender );
							GameEngineApp.Instance.ControlManager.PlaySound( "HO/Sounds/main_rock_logic.ogg" );
						}
					};
					PIECE_POS tmpPos = new PIECE_POS();
					tmpPos.name = c.Name;
					tmpPos.pos = c.Position;
					memPos.Add( tmpPos );
				}
			}

			// Each pass tries to swap the helper with every piece, but only neighbours are
			// swapped. The layout therefore moves only through legal slides and stays solvable.
			for( int i = 0; i < 120; i++ )
			{
				foreach( Control c in Controls["FifteenPuzzle"].Controls )
				{
					if( c.Name.StartsWith( "Piece" ) )
					{
						if( c != helperItem )
							Swap( helperItem, c );
					}
				}
			}
		}

		protected void SwapSafe( Control a_control1, Control a_control2 )
		{
			if( controlledItem != null )
				return;
			Control.ScaleValue posA = a_control1.Position;
			Control.ScaleValue posB = a_control2.Position;
			Vec2 vecA = posA.Value;
			Vec2 vecB = posB.Value;
			Vec2 dist = vecB - vecA;
			if( dist.Length() < ras )
			{
				// The piece will travel from its own position to the helper's former position.
				srcPos = a_control2.Position.Value;
				destPos = a_control1.Position.Value;
				coef = 0;
				controlledItem = a_control2;
				a_control1.Position = a_control2.Position;
			}
		}

		protected void Swap( Control a_control1, Control a_control2 )
		{
			if( controlledItem != null )
				return;
			Control.ScaleValue posA = a_control1.Position;
			Control.ScaleValue posB = a_control2.Position;
			Vec2 vecA = posA.Value;
			Vec2 vecB = posB.Value;
			Vec2 dist = vecB - vecA;
			if( dist.Length() < ras )
			{
				Control.ScaleValue tmp;
				tmp = a_control1.Position;
				a_control1.Position = a_control2.Position;
				a_control2.Position = tmp;
			}
		}

		protected bool TestForComplite()
		{
			bool isAllRight = true;
			// Pieces whose control cannot be found are skipped rather than counted as wrong.
			foreach( PIECE_POS item in memPos )
			{
				string name = "FifteenPuzzle\\" + item.name;
				Control c = Controls[name];
				if( c != null )
				{
					Control.ScaleValue pos = c.Position;
					if( pos.Value != item.pos.Value )
						isAllRight = false;
				}
			}
			if( isAllRight )
			{
				PuzzleComplete();
			}
			return isAllRight;
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
			if( controlledItem != null )
			{
				// coef grows by four times delta, so with a delta of 0.05 the slide finishes after
				// five ticks.
				coef += delta * 4;
				if( coef > 1 )
					coef = 1;
				Vec2 vecLerp = Vec2.Lerp( srcPos, destPos, coef );
				Control.ScaleValue pos = controlledItem.Position;
				pos.Value = vecLerp;
				controlledItem.Position = pos;
				if( coef == 1 )
				{
					controlledItem = null;
					TestForComplite();
				}
			}
		}
	}
}
