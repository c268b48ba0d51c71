/*
 * A PuzzleTemplate puzzle in which a left click on a "Bad..." control's pixels hides it. After
 * each removal a delayed functor completes the puzzle once no Bad control is visible. The string
 * constructor uses the resource as Name, which OnAttach uses to find the panel's children.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.MathEx;
using GameCommon;
using GameEntities;

namespace Game
{
	public class GoldCoinsWindow : PuzzleTemplate
	{
		public GoldCoinsWindow()
		{
			resourceName = "Gui\\MyGUI\\GoldCoinsPuzzle.gui";
		}

		public GoldCoinsWindow( string a_resource )
		{
			resourceName = resourcePath + a_resource;
			Name = a_resource;
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			foreach( Control control in Controls[Name].Controls ) 
			{
				if( control.Name.StartsWith("Bad") )
				{
					control.MouseDown += delegate( Control sender, EMouseButtons button )
					{
						Vec2 relMouseCoord = EngineApp.Instance.MousePosition;
						if( GetScreenRectangle().IsContainsPoint( relMouseCoord ) && ( button == EMouseButtons.Left ) && PixelCollisionDetect( sender ) )
						{
							HideControl(sender);
							TestForComplite();
						}
					};
				}
			}
		}

		protected bool TestForComplite()
		{
			// Each removal schedules its own check 0.75 s later, so the check that follows the
			// last removal sees every Bad control hidden.
			HOFunctorMgr.Instance.AddFunctor( 0.75f, delegate( object arg )
			{
				bool complited = true;
				foreach( Control control in Controls[Name].Controls ) 
				{
					if( control.Name.StartsWith("Bad") )
						if( control.Visible == true )
						{
							complited = false;
						}
				}
				if ( complited )
					PuzzleComplete();
				return 0.0f; 
			}, this );
			// Always false; completion is reported only through PuzzleComplete.
			return false;
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
		}

	}
}
