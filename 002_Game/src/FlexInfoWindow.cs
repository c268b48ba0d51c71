/*
 * Shows a GUI panel with stats for one eFlex entity, stacked vertically with other such panels. A
 * shared static count gives each newly attached panel its row and drops when one detaches. Each
 * tick, food and drive values become fractions drawn as adjacent bars, age and energy are printed,
 * and the entity world is set to simulate and ticked.
 */
namespace Game
{
	public class FlexInfoWindow : Engine.UISystem.Control
	{
		protected Engine.UISystem.Control window;
		protected GameEntities.eFlex flex;
		/// <summary>
		/// Number of attached windows; the next window attached takes this value as its row index.
		/// </summary>
		protected static int count;

		public static int GetCount()
		{
			return count;
		}

		public FlexInfoWindow( GameEntities.eFlex a_flex )
		{
			flex = a_flex;
		}

		protected override void OnAttach()
		{
			base.OnAttach();
			window = Engine.UISystem.ControlDeclarationManager.Instance.CreateControl( @"Gui\Evolution\FlexInfo.gui" );
			Controls.Add( window );
			MouseCover = false;
			Name = window.Name;
			window.Controls[ "Name" ].Text = flex.Name;
			// Post-increment: the first window gets row 0, and count then becomes 1.
			SetY( count++ );
		}

		protected override void OnDetach()
		{
			base.OnDetach();
			count--;
		}

		public void SetY( int a_pos )
		{
			Engine.UISystem.Control.ScaleValue position = window.Position;
			Engine.UISystem.Control.ScaleValue size = window.Size;
			// Only parent-relative position and size are adjusted; any other scale type leaves the
			// window where it is.
			if( position.Type == Engine.UISystem.Control.ScaleType.Parent && size.Type == Engine.UISystem.Control.ScaleType.Parent )
			{
				Engine.MathEx.Vec2 _position = position.Value;
				// Rows are the window height plus a 0.01 gap apart; for example, height 0.2 puts
				// row 2 at Y 0.42.
				_position.Y = ( size.Value.Y + 0.01f ) * a_pos;
				position.Value = _position;
				window.Position = position;
			}
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
			if( flex != null )
			{
				// food
				float f_total = flex.Grass + flex.Meat;
				float f_gpart = flex.Grass / f_total;
				float f_fpart = flex.Meat / f_total;
				// Bars sit end to end: Grass spans from 0 to its share, and Meat starts where
				// Grass ends.
				Recalc( "Grass", 0.0f, f_gpart );
				Recalc( "Meat", f_gpart, f_fpart );

				// drives
				float sum = flex.Walk + flex.Hungry + flex.Libido;
				float f_wpart = flex.Walk / sum;
				float f_hpart = flex.Hungry / sum;
				float f_lpart = flex.Libido / sum;
				Recalc( "Walk", 0.0f, f_wpart );
				Recalc( "Hungry", f_wpart, f_hpart );
				// Libido starts after Walk and Hungry, so the three widths add up to 1.
				Recalc( "Libido", f_wpart + f_hpart, f_lpart );

				// The "#" format rounds to a whole number and prints a value of 0 as an empty
				// string.
				window.Controls[ "Age" ].Text = flex.Age.ToString( "#" ) + "/" + flex.MaxAge.ToString( "#" );
				window.Controls[ "Energy" ].Text = flex.Energy.ToString( "#" ) + "/" + flex.MaxEnergy.ToString( "#" );
			}
			if( Engine.EntitySystem.EntitySystemWorld.Instance != null )
			{
				Engine.EntitySystem.EntitySystemWorld.Instance.Simulation = true;
				Engine.EntitySystem.EntitySystemWorld.Instance.Tick();
			}
		}

		/// <summary>
		/// Sets the child's parent-relative X to a_min and its width to a_max, so a_max is a width,
		/// not an end point.
		/// </summary>
		public void Recalc( string a_name, float a_min, float a_max )
		{
			Engine.UISystem.Control ct = window.Controls[ a_name ];
			Engine.UISystem.Control.ScaleValue pos = ct.Position;
			Engine.UISystem.Control.ScaleValue size = ct.Size;
			if( pos.Type == Engine.UISystem.Control.ScaleType.Parent && size.Type == Engine.UISystem.Control.ScaleType.Parent )
			{
				Engine.MathEx.Vec2 _pos = pos.Value;
				Engine.MathEx.Vec2 _size = size.Value;
				_pos.X = a_min;
				_size.X = a_max;
				pos.Value = _pos;
				size.Value = _size;
				ct.Position = pos;
				ct.Size = size;
			}
		}

	}
}
