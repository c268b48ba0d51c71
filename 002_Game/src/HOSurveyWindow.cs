/*
 * Shows a dimmed overlay holding a loaded GUI layout; both of its buttons detach the overlay and
 * ask the application to fade out and exit.
 */
using Engine.UISystem;
using Engine;
using Engine.MathEx;


namespace Game
{
    public class HOSurveyWindow : Control
    {
        private Control window;

        protected override void OnAttach()
        {
            base.OnAttach();
 				
			// The layout is loaded before the handlers are attached, because the buttons are
			// looked up by name among its children.
			window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\HOSurvey.gui" );
 			Controls.Add(window);

 			this.BackColor = new ColorValue(0,0,0,0.75f);
 			
 			this.MouseCover = true;

			((Button)window.Controls["Ok"]).Click += delegate(Button sender)
            {
				this.SetShouldDetach();
				GameEngineApp.Instance.SetFadeOutScreenAndExit(); 
			};

			((Button)window.Controls["Quit"]).Click += delegate(Button sender)
            {
				this.SetShouldDetach();
				GameEngineApp.Instance.SetFadeOutScreenAndExit();
            };
			 
        }

    }

}
