/*
 * Full-screen pause overlay. Attaching loads the pause GUI, dims the screen with 75% black and
 * pauses the hidden-object game window and the music channel group when they exist. Any mouse
 * click, Escape or Space lifts both pauses and detaches the overlay.
 */
using Engine;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MathEx;
using GameCommon;
using GameEntities;

namespace Game
{
	public class HOPauseWindow : Control
	{
		public HOPauseWindow()
		{
		}

		protected override void OnAttach()
		{
			base.OnAttach();
		
			TopMost = true;
			MouseCover = true;

			Control window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\HOPause.gui" );
			Controls.Add( window );

			// With no hidden-object window found, neither the game nor the music is paused here,
			// and Click leaves both alone as well.
			HiddenObjectGameWindow HOWin = GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>();
			if( HOWin != null )
			{
				HOWin.Pause = true;
				if( GameMusic.MusicChannelGroup != null )
					GameMusic.MusicChannelGroup.Pause = true;
			}

			MouseDown += Click;
			BackColor = new ColorValue( 0, 0, 0, 0.75f );
		}

		/// <summary>
		/// OnKeyDown also calls this with a null sender; neither argument is read.
		/// </summary>
		void Click( Control sender, EMouseButtons button)
		{
			HiddenObjectGameWindow HOWin = GameEngineApp.Instance.GetGameWindow<HiddenObjectGameWindow>();
			if( HOWin != null )
			{
				HOWin.Pause = false;
				if( GameMusic.MusicChannelGroup != null )
					GameMusic.MusicChannelGroup.Pause = false;
			}
			SetShouldDetach();
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			// Close by esc
			if( base.OnKeyDown( e ) )
				return true;

			if( e.Key == EKeys.Escape )
			{
				Click(null, EMouseButtons.Left);
				return true;
			}

			if( e.Key == EKeys.Space )
			{
				Click(null, EMouseButtons.Left);
				return true;
			}

			return false;
		}
	}
}
