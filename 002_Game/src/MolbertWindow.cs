using System;
using Engine;
using Engine.UISystem;
using GameCommon;
using GameEntities;

namespace Game
{
	/// <summary>
	/// Easel puzzle: the pictures puzzle on the "MolbertBG" backdrop (MolbertBGWindow), which is
	/// faded out together with it on completion, skip, close and Escape. Root "MolbertPuzzle".
	/// </summary>
	// Follows KartinaWindow with its KartinaBG backdrop, through PicturesWindow.
	public class MolbertWindow : PicturesWindow
	{
		public MolbertWindow()
		{
			resourceName = @"Gui\MyGUI\MolbertPuzzle.gui";
		}

		void CloseBackground()
		{
			PuzzleTemplate back = Parent.Controls["MolbertBG"] as PuzzleTemplate;
			if( back != null )
			{
				back.Status = WindowStatus.WindowFadeOff;
				back.enabled = false;
			}
		}

		protected override bool TestForComplite()
		{
			if( !base.TestForComplite() )
				return false;
			CloseBackground();
			return true;
		}

		protected override void Skip()
		{
			base.Skip();
			CloseBackground();
		}

		protected override void ClickClose( object sender )
		{
			base.ClickClose( sender );
			if( m_status == WindowStatus.WindowFadeOff )
				CloseBackground();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			if( e.Key == EKeys.Escape )
				CloseBackground();
			return base.OnKeyDown( e );
		}
	}
}
