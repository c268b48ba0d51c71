using System;
using Engine;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// The end of a level: shows its time and the hints used, records the cup and medal in the
	/// profile, and opens the level map.
	/// </summary>
	public class HOStatisticsWindow : Control
	{
		int seconds;
		int helpUsed;

		public HOStatisticsWindow( int a_seconds, int a_helpUsed )
		{
			seconds = a_seconds;
			helpUsed = a_helpUsed;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			Control window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\HOStatistics.gui" );
			Controls.Add( window );
			BackColor = new ColorValue( 0, 0, 0, 0.75f );
			MouseCover = true;

			window.Controls[ "Time" ].Text = string.Format( "{0}:{1:00}", seconds / 60, seconds % 60 );
			window.Controls[ "Hints" ].Text = helpUsed.ToString();

			SaveInfo save = null;
			if( HOUserProfileManager.Instance.CurentUserProfile != null )
				save = HOUserProfileManager.Instance.CurentUserProfile.SaveGame();
			if( save != null )
			{
				window.Controls[ "Kubok" ].BackTexture = TextureManager.Instance.Load( "Gui\\MyGUI\\Pics\\" + save.Kubok );
				window.Controls[ "Medal" ].BackTexture = TextureManager.Instance.Load( "Gui\\MyGUI\\Pics\\" + save.Medal );
			}

			( (Button)window.Controls[ "Next" ] ).Click += delegate( Button sender )
			{
				Visible = false;
				Parent.Controls.Add( new HOMapWindow() );
			};
		}
	}
}
