/*
 * Runs a click puzzle on a PuzzleTemplate panel whose controls named "Bad..." are cleared one by
 * one. Clicking an enabled Bad control hides it and enables, after a short delay, the controls
 * listed in its Text. Entries prefixed "if:" need two hits. Clicking a disabled Bad control counts
 * as an explosion, and the panel's own MouseDown handler then freezes the puzzle and shows the
 * reset button. Completion is checked by a delayed functor after each clear. Reset detaches the
 * window and posts a "wnd:DinamitPuzzle" screen message with the resource name.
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
	public class DinamitWindow : PuzzleTemplate
	{
		string name;
		bool active = true;

		enum _DYN_STATE
		{
			UNKNOWN,
			UNMINED,
			EXPLOSE
		}

		/// <summary>
		/// Carries the outcome of a click on a Bad control to the panel's MouseDown handler, which
		/// acts on EXPLOSE and then sets it back to UNKNOWN.
		/// </summary>
		_DYN_STATE state = _DYN_STATE.UNKNOWN;
		public DinamitWindow( string a_resource )
		{
			resourceName = resourcePath + a_resource;
			name = a_resource;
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
						if( GetScreenRectangle().IsContainsPoint( relMouseCoord ) && ( button == EMouseButtons.Left ) && active )
						{
							if( sender.Enable )
							{
								if( PixelCollisionDetect( sender ) )
								{
									// Text holds space-separated control names: "A if:B" enables A
									// after 0.25 s and counts one hit on B.
									string[] controls = sender.Text.Split(' ');
									foreach( string control in controls )
									{
										if( control.StartsWith("if:") ) 
										{
											string defControl = control.Replace("if:", "");
											Control dinamitControl = Controls[Name].Controls[defControl];

											if( dinamitControl != null )
											{
												// UserData works as a one-hit marker. The first
												// "if:" hit sets it and the second enables the
												// control, so a control named by two Bad pieces
												// opens only after both are cleared.
												if( dinamitControl.UserData == null )
													dinamitControl.UserData = 1;
												else
													EnableDinamit( dinamitControl );
											}
										}
										else
										{

											Control dinamitControl = Controls[Name].Controls[control];
											if( dinamitControl != null )
											{
												EnableDinamit( dinamitControl );
											}
										}
									}
									
									HideControl(sender);
									TestForComplite();
									state = _DYN_STATE.UNMINED;
								}
							}
							else
							{
								// A click on a disabled piece counts as an explosion only while
								// state is still UNKNOWN.
								if( state == _DYN_STATE.UNKNOWN )
								{
									state = _DYN_STATE.EXPLOSE;
								}
							}
						}
					};
				}
			}

			Controls[Name].MouseDown += delegate( Control sender, EMouseButtons button  )
			{
				if( state == _DYN_STATE.EXPLOSE )
				{
					// Clearing active blocks all further Bad-control clicks until Reset.
					active = false;
					HideControl( Name + "\\" + "Info" );
					ShowControl( Name + "\\" + "ResetButton" );
				}
				state = _DYN_STATE.UNKNOWN;
			};
		}

		protected override void Reset()
		{
			base.Reset();
			SetShouldDetach();
			GameMap.Instance.AddScreenMessage("wnd:DinamitPuzzle " + name);
		}

		private void EnableDinamit( Control control )
		{
			HOFunctorMgr.Instance.AddFunctor( 0.25f, delegate( object arg )
			{
				control.Enable = true;
				return 0.0f;  
			}, null );
		}

		protected bool TestForComplite()
		{
			// Runs 0.75 s later. The puzzle is complete when no Bad control is visible, and each
			// clear schedules its own check. The returned false says nothing about the result.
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
			}, null );
			return false;
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
		}

	}
}
