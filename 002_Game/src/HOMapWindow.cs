using System;
using System.Collections.Generic;
using Engine;
using Engine.MathEx;
using Engine.UISystem;

namespace Game
{
	/// <summary>
	/// The map of the levels. Its layout holds a button for each level, named after the level's
	/// map, in the order of play: the levels the profile has passed and the one after the last
	/// of them can be started.
	/// </summary>
	public class HOMapWindow : Control
	{
		protected override void OnAttach()
		{
			base.OnAttach();

			Control window = ControlDeclarationManager.Instance.CreateControl( "Gui\\MyGUI\\HOMap.gui" );
			Controls.Add( window );
			BackColor = new ColorValue( 0, 0, 0, 0.75f );
			MouseCover = true;

			List<string> passed = new List<string>();
			if( HOUserProfileManager.Instance.CurentUserProfile != null )
			{
				foreach( SaveInfo save in HOUserProfileManager.Instance.CurentUserProfile.SavesForStatistics )
					if( save.IsPassed )
						passed.Add( save.MapName.ToLower() );
			}

			bool open = true;
			foreach( Control control in window.Controls )
			{
				Button level = control as Button;
				if( level == null || !level.Name.StartsWith( "Level" ) )
					continue;

				level.Enable = open;
				open = passed.Contains( level.Name.ToLower() );
				level.Click += delegate( Button sender )
				{
					GameEngineApp.Instance.SetNeedMapLoad( "Maps\\" + sender.Name + "\\Map.map" );
				};
			}

			( (Button)window.Controls[ "Quit" ] ).Click += delegate( Button sender ) { SetShouldDetach(); };
		}
	}
}
