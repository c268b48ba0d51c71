/*
 * Runs a gear-placing puzzle on a grid of four rows of five cells, held row by row in
 * _gearSetNames. The player drags gears sh1 to sh8 with ControlDragData onto eight slot controls,
 * two per row. A dropped gear starts rotating, and PlaceGear records its name in the grid cell
 * parsed from the slot's name, then calls CheckGears. Once every cell is filled, CheckGears either
 * finishes the puzzle, when each row holds five different textures, or shows the error and sends
 * the gears of the failing rows back to where they started. OnTick animates the rotation: gears in
 * unsolved rows swing back and forth, while those in solved rows spin freely.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Engine;
using Engine.Renderer;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.Utils;
using Engine.MapSystem;

using GameEntities;
using GameCommon;


namespace Game
{
	public class SawGearsWindow : PuzzleTemplate
	{
		/// <summary>
		/// The angle changes by 90 per unit of delta.
		/// </summary>
		private const float _speed = 90;

		/// <summary>
		/// Zero-based grid columns of the two slots in each row, taken as pairs. Row 1 uses columns
		/// 2 and 4, row 2 uses columns 1 and 3, and so on.
		/// </summary>
		private int[] _gearPlaceIndexes = new int[] { 2, 4, 1, 3, 2, 3, 1, 4 };

		private string[] _gearNames = new string[] { "sh1", "sh2", "sh3", "sh4", "sh5", "sh6", "sh7", "sh8" };
		/// <summary>
		/// Grid of 20 cells, with the cell at 5 * row + column. Empty strings mark the slot cells,
		/// which are filled as gears are placed.
		/// </summary>
		private string[] _gearSetNames = new string[] {
										 "sh7", "sh6", "", "sh5", "",
										 "sh1", "", "sh4", "", "sh6",
										 "sh5", "sh1", "", "", "sh7",
										 "sh6", "", "sh5", "sh4", "",
									 };

		/// <summary>
		/// Starting screen position of each draggable gear. A gear returns here after a bad drop or
		/// a wrong answer.
		/// </summary>
		private Dictionary<ControlEx, Vec2> _gearPositions = new Dictionary<ControlEx, Vec2>();
		private Dictionary<ControlEx, Vec2> _gearPlacePositions = new Dictionary<ControlEx, Vec2>();

		/// <summary>
		/// Rotation state of each gear sitting in a slot. A gear is in this map exactly when it is
		/// in _gearsToRotate.
		/// </summary>
		private Dictionary<ControlEx, RotateData> _gearAngles = new Dictionary<ControlEx, RotateData>();

		private List<ControlEx> _gearsToRotate = new List<ControlEx>();

		private float _angleLimit = 90;

		private ControlDragData _dragData = new ControlDragData();

		public SawGearsWindow()
		{
			closeOnResize = true;
			resourceName = "Gui\\MyGUI\\SawGearsPuzzle.gui";
		}

		protected override void OnAttach()
		{
			base.OnAttach();

			// place is the zero-based row and advances after every second index. So i = 0..7
			// builds "shr13", "shr15", "shr22", "shr24", "shr33", "shr34", "shr42" and "shr45".
			for (int i = 0, place = 0; i < _gearPlaceIndexes.Length; i++)
			{
				ControlEx placer = ( window.Controls[string.Format( "shr{0}{1}", place + 1, _gearPlaceIndexes[i] + 1 )] ) as ControlEx;
				if( placer != null )
				{
					placer.MouseUp += OnMouseUp;
					placer.MouseDown += OnMouseDown;

					_gearPlacePositions[placer] = placer.GetScreenPosition();
				}

				if( ( i & 1 ) == 1 )
					place++;
			}

			for( int i = 0; i < _gearNames.Length; i++ )
			{
				ControlEx ctrlGear = ( window.Controls[_gearNames[i]] ) as ControlEx;
				if (ctrlGear != null)
				{
					ctrlGear.MouseUp += OnMouseUp;
					ctrlGear.MouseDown += OnMouseDown;

					_gearPositions[ctrlGear] = ctrlGear.GetScreenPosition();
				}
			}
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
			if( !enabled )
				return;

			foreach( ControlEx ctrl in _gearsToRotate )
			{
				_gearAngles[ctrl].Angle += delta * _speed * _gearAngles[ctrl].Direction;
				// Limited gears swing between -90 and 90. With an angle of 89, a delta of 0.05 and
				// direction 1, the angle becomes 93.5, is clamped to 90, and the direction flips
				// to -1. Gears with NoLimit keep turning.
				if( !_gearAngles[ctrl].NoLimit && Math.Abs( _gearAngles[ctrl].Angle ) > _angleLimit )
				{
					_gearAngles[ctrl].Angle = _angleLimit * _gearAngles[ctrl].Direction;
					_gearAngles[ctrl].Direction = -_gearAngles[ctrl].Direction;
				}
				Rect r = ctrl.GetScreenRectangle();
				// Rotation is about the centre of the gear's screen rectangle.
				ctrl.Rotate( _gearAngles[ctrl].Angle, 0.5f * ( r.Minimum + r.Maximum ) );
			}
		}

		protected void OnMouseDown( Control sender, EMouseButtons button )
		{
			Rect sr = sender.GetScreenRectangle();
			if( sr.IsContainsPoint( EngineApp.Instance.MousePosition ) && _dragData.Control == null )
			{
				// Any slot overlapping the pressed control is emptied first, so lifting a gear out
				// of a slot clears its grid cell. Pressing a slot itself clears that slot.
				foreach( Control placer in _gearPlacePositions.Keys )
				{
					if( placer.GetScreenRectangle().IsIntersectsRect( sender.GetScreenRectangle() ) )
						PlaceGear( placer, null );
				}

				ControlEx ctrlGear = sender as ControlEx;
				if ( ctrlGear != null )
				{
					Vec2 oldPos;
					// Only the eight gears have a home position, so pressing a slot starts no
					// drag.
					if( _gearPositions.TryGetValue( ctrlGear, out oldPos ) )
					{
						if( _gearAngles.ContainsKey( ctrlGear ) )
						{
							ctrlGear.ResetRotate();
							_gearAngles.Remove( ctrlGear );
							_gearsToRotate.Remove( ctrlGear );
						}

						// A cancelled drag restores the home position, not the current one.
						_dragData.DragStart( sender, oldPos );
						ShowMessage( true );
					}				
				}
			}
		}

		protected void OnMouseUp( Control sender, EMouseButtons button )
		{
			if (_dragData.Control != null && _dragData.Control == sender)
			{
				foreach( Control iterCtrl in _gearPositions.Keys )
				{
					// Dropping onto another gear is refused, and the dragged gear goes home.
					if( iterCtrl != _dragData.Control )
					{
						Rect r = iterCtrl.GetScreenRectangle();
						if( r.IsIntersectsRect( _dragData.Control.GetScreenRectangle() ) )
						{
							_dragData.DragStop( true );
							return;
						}
					}
				}

				foreach( Control placer in _gearPlacePositions.Keys )
				{
					if( placer.GetScreenRectangle().IsIntersectsRect( _dragData.Control.GetScreenRectangle() ) )
					{
						ControlEx g = _dragData.Control as ControlEx;
						_dragData.DragStop( false );
						// Centres the gear over the slot, using an offset of half the size
						// difference between them.
						Vec2 offset = g.Size.Value * 0.5f - placer.Size.Value * 0.5f;
						g.Position = new Control.ScaleValue( placer.Position.Type, placer.Position.Value - offset );
						// A gear that is already rotating is only moved, so its grid cell is not
						// written again.
						if( !_gearAngles.ContainsKey( g ) )
						{
							// Only the sign of the random number is used, picking a starting
							// direction of 1 or -1.
							float res = Utilites.GetRandomNumber( -0.1f, 0.1f );
							_gearAngles[g] = new RotateData() { Angle = 0, Direction = res > 0 ? 1 : -1, NoLimit = false };
							_gearsToRotate.Add( g );

							PlaceGear( placer, g );
						}
						return;
					}
				}

				// A gear dropped away from every slot and gear returns home.
				_dragData.DragStop( true );
			}
		}

		private void PlaceGear( Control ctrl, Control gear  )
		{
			// Expects a name ending in two single digits, the one-based row and column. "shr24"
			// gives row 2, column 4 and cell 5 * 1 + 3 = 8.
			Regex rgx = new Regex( @"[^\d]+(\d){1,1}(\d){1,1}" );
			Match m = rgx.Match( ctrl.Name );
			if( m.Success && m.Groups.Count == 3 )
			{
				int rowIndex = -1, columnIndex = -1;
				if( int.TryParse( m.Groups[1].Value, out rowIndex ) && int.TryParse( m.Groups[2].Value, out columnIndex ) )
				{
					if( gear != null )
					{
						_gearSetNames[5 * ( rowIndex - 1 ) + ( columnIndex - 1 )] = gear.Name;
						CheckGears();
					}
					else
					{
						_gearSetNames[5 * ( rowIndex - 1 ) + ( columnIndex - 1 )] = string.Empty;
						ShowMessage( true );
					}
				}
			}
		}

		protected override void OnMouseMove()
		{
			_dragData.Drag();
			base.OnMouseMove();
		}

		protected override void Shown()
		{
			base.Shown();
			if( _gearPositions.Count > 0 )
			{
				// Screen positions are re-read after the window is shown. The keys are copied to
				// an array first because changing a dictionary while enumerating its keys throws.
				ControlEx[] controls = new ControlEx[_gearPositions.Count];
				_gearPositions.Keys.CopyTo(controls, 0);
				_gearPositions.Clear();
				for( int i = 0; i < controls.Length; i++ )
					_gearPositions[controls[i]] = controls[i].GetScreenPosition();
				
				controls = new ControlEx[_gearPlacePositions.Count];
				_gearPlacePositions.Keys.CopyTo( controls, 0 );
				_gearPlacePositions.Clear();
				for( int i = 0; i < controls.Length; i++ )
					_gearPlacePositions[controls[i]] = controls[i].GetScreenPosition();
			}
		}

		protected override void ClickClose( object sender )
		{
			base.ClickClose( sender );
			HideGears();
		}

		protected void CheckGears()
		{
			bool empty = false;
			int rotateComplete = 0;
			Dictionary<ControlEx, int> badControls = new Dictionary<ControlEx, int>();

			// Makes one outer pass per row. rowIndex is the row's first cell and steps by 5, and
			// setIndex picks that row's pair in _gearPlaceIndexes.
			for( int rowIndex = 0, setIndex = 0; rowIndex < _gearSetNames.Length; )
			{
				// noLimit stays true only when all five cells of the row are filled and no two of
				// them share a back texture name, compared ignoring case.
				bool noLimit = true;
				string saveName;
				RotateData rData;
				ControlEx rCtrl;
				for( int columnIndex = 0; columnIndex < 5; columnIndex++ )
				{
					if( !string.IsNullOrEmpty( _gearSetNames[rowIndex + columnIndex] ) )
					{
						Control f = window.Controls[_gearSetNames[rowIndex + columnIndex]];
						for( int i = columnIndex + 1; i < 5; i++ )
						{
							if( !string.IsNullOrEmpty( _gearSetNames[rowIndex + i] ) )
							{
								Control s = window.Controls[_gearSetNames[rowIndex + i]];
								if( f != null && s != null && string.Compare(f.BackTexture.Name, s.BackTexture.Name, true) == 0 )
								{
									noLimit = false;
									break;
								}
							}
							else
							{
								// An empty cell anywhere sets empty, which later stops CheckGears
								// from judging the grid.
								if( !empty )
									empty = true;
								noLimit = false;
								break;
							}
						}
					}
					else
					{
						if( !empty )
							empty = true;
						noLimit = false;
					}
				}

				rData = null;
				saveName = _gearSetNames[ rowIndex + _gearPlaceIndexes[ setIndex * 2 ] ];
				if (!string.IsNullOrEmpty( saveName ) )
				{
					rCtrl = window.Controls[saveName] as ControlEx;
					if( rCtrl != null && _gearAngles.TryGetValue( rCtrl, out rData ) )
					{
						// Both slot gears of the row get the row's result. They spin freely when
						// the row is solved; otherwise they keep swinging and are listed with
						// their cell index for ReturnWrongGears.
						rData.NoLimit = noLimit;
						if( !noLimit)
							badControls[rCtrl] = rowIndex + _gearPlaceIndexes[setIndex * 2];
					}
				}

				saveName = _gearSetNames[ rowIndex + _gearPlaceIndexes[ setIndex * 2 + 1 ] ];
				if( !string.IsNullOrEmpty( saveName ) )
				{
					rCtrl = window.Controls[saveName] as ControlEx;
					if( rCtrl != null && _gearAngles.TryGetValue( rCtrl, out rData ) )
					{
						rData.NoLimit = noLimit;
						if (!noLimit)
							badControls[rCtrl] = rowIndex + _gearPlaceIndexes[setIndex * 2 + 1];
					}
				}

				if( noLimit )
					rotateComplete++;

				rowIndex += 5;
				setIndex++;
			}

			if( !empty )
			{
				// The grid is judged only once all 20 cells are filled, and all four rows must be
				// solved.
				if( rotateComplete == 4 )
				{
					HideGears();
					PuzzleComplete();
				}
				else
				{
					ShowMessage( false );
					ReturnWrongGears( badControls );
				}
			}
		}

		protected void ReturnWrongGears( Dictionary<ControlEx, int> ctrls )
		{
			// Each wrong gear stops rotating, its grid cell is emptied using the stored index, and
			// it is put back at its home screen position.
			if( ctrls != null && ctrls.Count > 0 )
			{
				Vec2 oldPos;
				foreach( ControlEx c in ctrls.Keys )
				{
					_gearPositions.TryGetValue( c, out oldPos );
					if( _gearAngles.ContainsKey( c ) )
					{
						c.ResetRotate();
						_gearAngles.Remove( c );
						_gearsToRotate.Remove( c );
						_gearSetNames[ctrls[c]] = string.Empty;
						c.Position = new Control.ScaleValue( Control.ScaleType.HorzByScreenVertByScreen, oldPos );
					}
				}
			}
		}

		protected void ShowMessage( bool showMessage )
		{
			// true shows Info and hides Error, and false does the opposite. The ResetButton inside
			// Error is hidden and disabled either way.
			Control ctrl = window.Controls["Error"];
			if( ctrl != null )
			{
				ctrl.Controls["ResetButton"].Visible = false;
				ctrl.Controls["ResetButton"].Enable = false;
				ctrl.Visible = !showMessage;
			}

			ctrl = window.Controls["Info"];
			if( ctrl != null )
				ctrl.Visible = showMessage;
		}

		protected void HideGears()
		{
			foreach( ControlEx c in _gearPositions.Keys )
				c.Visible = false;
		}

		public class RotateData
		{
			public float Angle { get; set; }
			public float Direction { get; set; }
			public bool NoLimit { get; set; }
		}

		public class ControlDragData
		{
			/// <summary>
			/// Control being dragged, or null when no drag is in progress. OnMouseDown starts a
			/// drag only while this is null.
			/// </summary>
			public Control Control { get; set; }
			private Vec2 Offset { get; set; }
			private Vec2 OldPosition { get; set; }
			private bool TopMost { get; set; }

			public void DragStart( Control ctrl, Vec2 oldPosition )
			{
				Control = ctrl;
				OldPosition = oldPosition;
				if( Control != null )
				{
					// The offset from the cursor to the control's top-left keeps the grab point
					// under the cursor while Drag moves the control.
					Offset = Control.GetScreenPosition() - EngineApp.Instance.MousePosition;
				}

				TopMost = ctrl.TopMost;
				ctrl.TopMost = true;
			}

			public void Drag()
			{
				if( Control != null )
				{					
					Control.Position = new Control.ScaleValue( Control.ScaleType.HorzByScreenVertByScreen, Offset + EngineApp.Instance.MousePosition );
				}
			}

			public void DragStop( bool restore )
			{
				if( Control != null )
				{
					// Without restore, the control stays where it was dropped and stays on top.
					// Either way the drag ends.
					if( restore )
					{
						Control.Position = new Control.ScaleValue( Control.ScaleType.HorzByScreenVertByScreen, OldPosition );
						Control.TopMost = TopMost;
					}
				}

				Control = null;
			}
		}
	}
}
