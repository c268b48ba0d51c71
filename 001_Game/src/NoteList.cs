/*
 * Draws and animates the notes kept in GameMap.Instance.notesList as a vertical stack. Each note
 * moves through a status machine. The render pass lays out Appearing and Changed notes, since that
 * needs the renderer to measure text. OnTick then grows each note, fades it in and out, shrinks it
 * and finally schedules its removal. Every note moves the stack down by its currentSize.Y whether
 * it is drawn or not, so a note that opens or closes pushes the notes below it smoothly.
 */
using System;
using System.Collections.Generic;

using Engine;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;
using Engine.EntitySystem;
using GameEntities;

namespace Game
{
	public class NoteList : Control
	{
		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI( renderer );

			if (GameMap.Instance == null)
				return;
			RenderNotes( renderer );
		}

		protected void RenderNotes( GuiRenderer renderer )
		{
            Vec2 screenPos = GetScreenPosition();

			foreach( GameMap.ScreenNote note in GameMap.Instance.notesList.Values )
			{
				ProcessNote( renderer, note );

				// Notes that are still growing or shrinking are not drawn, but they still take up
				// their current height.
				if (note.status == GameMap.NoteStatus.Displayed || note.status == GameMap.NoteStatus.Displayed2 ||
						note.status == GameMap.NoteStatus.Fading || note.status == GameMap.NoteStatus.Changed)
				{
					RenderNote( renderer, note, screenPos );
				}
				screenPos.Y += note.currentSize.Y;

			}

		}

		protected void ProcessNote( GuiRenderer renderer, GameMap.ScreenNote a_note )
		{
			// The note is laid out now and then opened from zero height by OnTickNote.
			if (a_note.status == GameMap.NoteStatus.Appearing)
			{
				RecalcNote( renderer, a_note );
				a_note.status = GameMap.NoteStatus.Displaying;
				a_note.currentSize.X = a_note.Size.X;
				a_note.currentSize.Y = 0;
			}
			else if (a_note.status == GameMap.NoteStatus.Changed)
			{
				// A changed note is laid out again and shown at full size and alpha at once, with
				// no opening animation.
				RecalcNote( renderer, a_note );
				a_note.color.Alpha = 1;
				a_note.currentSize = a_note.Size;
				a_note.status = GameMap.NoteStatus.Displayed2;
			}
		}

		protected void OnTickNote( GameMap.ScreenNote a_note )
		{
			if (a_note.status == GameMap.NoteStatus.Appearing)
				return;
			else if (a_note.status == GameMap.NoteStatus.Displaying)
			{
				// Height grows by 0.1 per unit of tick delta; afterwards alpha rises by 0.5 per
				// unit, so going from 0 to 1 takes 2 units.
				a_note.currentSize.Y += 0.1f * Entity.TickDelta;
				if (a_note.currentSize.Y >= a_note.Size.Y)
				{
					a_note.currentSize = a_note.Size;
					a_note.status = GameMap.NoteStatus.Displayed;
				}
			}
			else if (a_note.status == GameMap.NoteStatus.Displayed)
			{
				a_note.color.Alpha += 0.5f * Entity.TickDelta;
				if (a_note.color.Alpha >= 1)
				{
					a_note.color.Alpha = 1;
					a_note.status = GameMap.NoteStatus.Displayed2;
				}
			}
			else if (a_note.status == GameMap.NoteStatus.Displayed2)
			{
			}
			else if (a_note.status == GameMap.NoteStatus.Changed)
			{
			}
			else if (a_note.status == GameMap.NoteStatus.Fading)
			{
				// Fade-out mirrors fade-in. At zero alpha the note becomes Hided, and its height
				// then shrinks back to zero.
				a_note.color.Alpha -= 0.5f * Entity.TickDelta;
				if (a_note.color.Alpha <= 0)
				{
					a_note.color.Alpha = 0;
					a_note.status = GameMap.NoteStatus.Hided;
				}
			}
			else if (a_note.status == GameMap.NoteStatus.Hided)
			{
				a_note.currentSize.Y -= 0.1f * Entity.TickDelta;
				if (a_note.currentSize.Y <= 0f)
				{
					a_note.currentSize.Y = 0f;
					a_note.status = GameMap.NoteStatus.Hided2;

					// Removal is handed to HOFunctorMgr instead of being done here, because this
					// runs inside OnTick's foreach over notesList.Values, and removing an entry
					// during that enumeration would invalidate it.
					HOFunctorMgr.Instance.AddFunctor( 0.0f, new Func(delegate( object arg ) 
					{ 
						GameMap.Instance.notesList.Remove( a_note.key );
						return 0.0f; 
					} ),null );
				}
			}
		}

		protected void RecalcNote( GuiRenderer renderer, GameMap.ScreenNote a_note )
		{
			Vec2 size = this.GetScreenSize();
			float interval = 0;
			// The font is looked up by the note's font name and height, with the renderer's
			// default font as the fallback.
			Font _font = FontManager.Instance.LoadFont( a_note.font, a_note.fontHeight );

			if (_font == null)
				_font = renderer.DefaultFont;

			string text = a_note.text;
			
			a_note.lines.Clear();
			a_note.strikeouts.Clear();

			List<string> lines = new List<string>();

			float pos = 0;
			int linesCount = 0;
			string str = "";
			float strLength = 0;
			string restStr = "";
			float restLength = 0;

			// Greedy wrap: whole words collect in restStr until the next character would pass the
			// control's width, and each finished line records its measured width in strikeouts
			// under the same index.
			foreach (char ch in text.ToCharArray())
			{
				if (ch == ' ')
				{
					if (str != "")
					{
						restStr += " " + str;
						restLength += _font.GetCharacterWidth(renderer, ' ') + strLength;
						str = "";
						strLength = 0;
					}
					else
					{
						restStr += " ";
						restLength += _font.GetCharacterWidth(renderer, ' ');
					}
				}
				else
				{
					if (ch == '\n')
					{
						restStr += " " + str;
						restLength += strLength;
						linesCount++;
						lines.Add(restStr.Trim());
						a_note.strikeouts.Add(new Range(0, restLength));
						
						pos += _font.Height + interval;
						if (pos >= size.Y)
							break;

						restStr = "";
						restLength = 0;
						str = "";
						strLength = 0;
					}
					//length with strike
					if (ch == '_')
					{
						// An underscore adds a full-width rule line, turns on strike-through for
						// the note and ends the layout, so any text after it is not laid out.
						restStr = " ";
						lines.Add(restStr.Trim());
						a_note.strikeouts.Add(new Range(0, size.X));
						a_note.strikeout = true;
						break;
					}
					if (restLength + strLength + _font.GetCharacterWidth(renderer, ch) >= size.X)
					{
						if (restStr == "")
						{
							restStr = str;
							restLength = strLength;
							str = "";
							strLength = 0;
						}

						linesCount++;
						lines.Add(restStr.Trim());
						a_note.strikeouts.Add(new Range(0, restLength));

						pos += _font.Height + interval;
						// Layout stops once the lines fill the control's height.
						if (pos >= size.Y)
							break;

						restStr = "";
						restLength = 0;
					}
					str += ch;
					strLength += _font.GetCharacterWidth(renderer, ch);
				}
			}
			string str2 = restStr + " " + str;
			str2 = str2.Trim();

			if (str2 != "")
			{
				if (pos < size.Y)
				{
					lines.Add(str2);
					restLength += strLength;
					a_note.strikeouts.Add(new Range(0, restLength));
				}
				linesCount++;
			}
			a_note.lines = lines;
			a_note.linesCount = a_note.lines.Count;
			a_note.Size.X = size.X;
			// Height is one font height per line; for example, 3 lines of a 0.03-high font give
			// 0.09. OnTickNote animates currentSize toward this value.
			a_note.Size.Y = a_note.linesCount * (_font.Height + interval);
		}

		protected void RenderNote( GuiRenderer renderer, GameMap.ScreenNote note, Vec2 screenPos )
		{
			float interval = 0;
			Font _font = FontManager.Instance.LoadFont( note.font, note.fontHeight );

			if (_font == null)
				_font = renderer.DefaultFont;

			for (int i = 0; i < note.lines.Count; i++)
			{
				string str = note.lines[ i ];
				renderer.AddText( _font, str, screenPos, HorizontalAlign.Left, VerticalAlign.Top, note.color );
				// With strikeout on, each line gets a rule at half a font height, as long as the
				// line's measured width from strikeouts.
				if (note.strikeout)
				{
					Range r = note.strikeouts[ i ];
					Vec2 lineStart = screenPos;
					lineStart.Y += _font.Height / 2;
					Vec2 lineEnd = lineStart;
					lineEnd.X += r.Maximum;
					renderer.AddLine( lineStart, lineEnd, note.color );
				}
				screenPos.Y += _font.Height + interval;
			}
		}

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
			if (GameMap.Instance != null)
			{
				foreach( GameMap.ScreenNote note in GameMap.Instance.notesList.Values )
				{
					OnTickNote( note );
				}
			}
		}

	}
}
