/*
 * Draws word-wrapped, justified text with optional horizontal rules. RecalcStrings translates the
 * text if SupportLocalization is set, splits it into MyString lines that fit the control's screen
 * width and height, and OnRenderUI draws those lines top to bottom. The list is built only while
 * it is empty, so later changes to text, size or font are not measured again while it still holds
 * entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;

namespace Game
{
	public class ExtraTextBox : Control
	{
		Font font;

        [Serialize]
        [Category( "Text Box" )]
		public Font Font
		{
            get 
            {
                return font;
            }

            set
            {
                font = value;
            }
		}

        [Serialize]
        [Category("Text Box")]
        [DefaultValue(true)]
        public bool SupportLocalization
        {
            get { return supportLocalization; }
            set { supportLocalization = value; }
        }
        bool supportLocalization = true;

		protected override void OnAttach()
		{
			base.OnAttach();

		}

		protected override void OnRenderUI( GuiRenderer renderer )
		{
			base.OnRenderUI(renderer);
			Vec2 pos = GetScreenPosition();
			Font font = this.font;
			if (font == null)
				font = renderer.DefaultFont;

			// Lines are cached after the first render, and RecalcStrings is the only place that
			// clears them.
			if (strings.Count == 0)
				RecalcStrings(renderer);
			
			foreach (MyString str in strings)
			{
				// align 0 draws left-aligned. New MyString objects default to 0, so the last line
				// and lines ended by a newline use this mode.
				if (str.align == 0)
				{
					renderer.AddText(font, str.str, pos, HorizontalAlign.Left, VerticalAlign.Top, this.ColorMultiplier);
				}
				else if (str.align == 1)
				{
					string[] words = str.str.Split(' ');
					if (words.Length > 0)
					{
						if (words.Length == 1)
						{
							renderer.AddText(font, str.str, pos, HorizontalAlign.Left, VerticalAlign.Top, this.ColorMultiplier);
						}
						else
						{
							// Justifies the line by splitting the spare width strBalance across
							// the gaps; for example, three words with strBalance 30 add 15 after
							// each word.
							Vec2 temp = pos;
							float k = words.Length - 1;
							foreach (string word in words)
							{
								renderer.AddText(font, word, temp, HorizontalAlign.Left, VerticalAlign.Top, this.ColorMultiplier);
								temp.X += font.GetTextLength(renderer, word) + font.GetCharacterWidth(renderer, ' ');
								temp.X += (1 / k) * str.strBalance;
							}
						}
					}
				}
				else if (str.align == 2)
				{
					// align 2 is a horizontal rule drawn a quarter of a font height down and
					// strLenght wide; the pen then moves up half a line and skips the normal
					// advance.
					Vec2 pos1 = pos;
					pos1.Y += font.Height / 4;
					Vec2 pos2 = pos1;
					pos2.X += str.strLenght;

					renderer.AddLine(pos1, pos2, this.ColorMultiplier);

					pos.Y -= font.Height * 0.5f;
					continue;
				}

				pos.Y += font.Height;
			}
		}

		protected void RecalcStrings( GuiRenderer renderer )
		{
			Vec2 size = this.GetScreenSize();

			float interval = 0;
			Font _font = font;
			if (_font == null)
				_font = renderer.DefaultFont;

			string text;

            if (SupportLocalization)
                text = LanguageManager.Instance.Translate("UISystem", Text);
            else
                text = Text;

			strings.Clear();

			float pos = 0;
			int linesCount = 0;
			string str = "";
			float strLength = 0;
			string restStr = "";
			float restLength = 0;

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
				else if (ch == '\n')
				{
					restStr += " " + str;
					restLength += strLength;
					linesCount++;
					MyString myStr = new MyString();
					restStr = restStr.Replace("\n", "");
					myStr.str = restStr.Trim();
					myStr.strLenght = restLength;
					strings.Add(myStr);

					pos += _font.Height + interval;
					if (pos >= size.Y)
						break;

					restStr = "";
					restLength = 0;
					str = "";
					strLength = 0;
				}
				//length with strike
				else if (ch == '_')
				{
					// An underscore adds a full-width rule entry and pulls the height counter up
					// half a line, which matches what the render pass does.
					restStr = " ";
					MyString myStr = new MyString();
					restStr = restStr.Replace("\n", "");
					myStr.str = restStr.Trim();
					myStr.strLenght = size.X;
					myStr.strBalance = 0;
					myStr.align = 2;
					strings.Add(myStr);
					pos -= _font.Height * 0.5f;
				}
				else
				{
					// Adding ch would go past the width, so the words gathered in restStr are
					// emitted as a justified line, and the partial word carries over to the next
					// line.
					if (restLength + strLength + _font.GetCharacterWidth(renderer, ch) >= size.X)
					{
						// When a single word is wider than the control, the part collected so far
						// becomes a line by itself.
						if (restStr == "")
						{
							restStr = str;
							restLength = strLength;
							str = "";
							strLength = 0;
						}

						linesCount++;
						MyString myStr = new MyString();
						restStr = restStr.Replace("\n", "");
						myStr.str = restStr.Trim();
						myStr.strLenght = restLength;
						myStr.strBalance = size.X - restLength;
						myStr.align = 1;
						strings.Add(myStr);

						// Stops once the lines fill the control's height, and any remaining text
						// is dropped.
						pos += _font.Height + interval;
						if (pos >= size.Y)
							break;

						restStr = "";
						restLength = 0;
					}
					str += ch;
					strLength += _font.GetCharacterWidth(renderer, ch);
				}
			}

			// Whatever is left after the loop becomes a final left-aligned line if there is still
			// height for it.
			string str2 = restStr + " " + str;
			str2 = str2.Trim();

			if (str2 != "")
			{
				if (pos < size.Y)
				{
					restLength += strLength;
					MyString myStr = new MyString();
					str2 = str2.Replace("\n", "");
					myStr.str = str2;
					myStr.strLenght = restLength;
					strings.Add(myStr);

				}
				linesCount++;
			}

		}

		/// <summary>
		/// One laid-out line: its text, its measured width, the width left over for justification,
		/// and the align mode 0, 1 or 2 read by OnRenderUI.
		/// </summary>
		public class MyString
		{
			public string str;
			public float strLenght;
			public float strBalance;
			public int align;
		}

		List<MyString> strings = new List<MyString>();

	}

}
