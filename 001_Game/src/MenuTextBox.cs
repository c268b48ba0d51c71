/*
 * Renders a control's text, translated when SupportLocalization is set and anchored by the two
 * alignment properties, with an optional shadow and optional splitting into lines. OnRenderUI
 * works out an anchor in local coordinates and passes each string to RenderString, which draws the
 * shadow copies before the main text. The shadow copies briefly rewrite the shadowOffset field and
 * restore it at the end of the call.
 */
using System;
using System.ComponentModel;
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;

namespace Game
{
    public class MenuTextBox : Control
	{
		HorizontalAlign textHorizontalAlign = HorizontalAlign.Center;
		VerticalAlign textVerticalAlign = VerticalAlign.Center;
		ColorValue textColor = new ColorValue( 1f, 1f, 1f );
		ColorValue shadowColor = new ColorValue( 0, 0, 0 );
		bool shadow;
		ScaleValue shadowOffset;
		bool wordWrap;
        [Category( "Text Box" )]
        [Serialize]
		[DefaultValue(HorizontalAlign.Center)]
		public HorizontalAlign TextHorizontalAlign
		{
            get { return textHorizontalAlign; }
            set { textHorizontalAlign = value; }
		}

        [Category("Text Box")]
        [Serialize]
        [DefaultValue(VerticalAlign.Center)]
        public VerticalAlign TextVerticalAlign
		{
            get { return textVerticalAlign; }
            set { textVerticalAlign = value; }
		}

        bool supportLocalization = true;
		Font font;

        [Serialize]
        [Category("Text Box")]
		public Font Font
		{
            get { return font; }
            set { font = value; }
		}

        [Serialize]
        [Category("Text Box")]
        [DefaultValue(true)]
        public bool SupportLocalization
        {
            get { return supportLocalization; }
            set { supportLocalization = value; }
        }

        [Serialize]
        [DefaultValue(false)]
        [Category("Text Shadow")]
        public bool Shadow
        {
            get { return shadow; }
            set { shadow = value; }
        }

        [Serialize]
        [Category("Text Shadow")]
        public ScaleValue ShadowOffset
        {
            get { return shadowOffset; }
            set { shadowOffset = value; }
        }

        [Serialize]
        [DefaultValue(typeof(ColorValue), "0 0 0")]
        [Category("Text Shadow")]
        public ColorValue ShadowColor
        {
            get { return shadowColor; }
            set { shadowColor = value; }
        }

        [Serialize]
        [DefaultValue(false)]
        [Category("Word Wrap")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public bool WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; }
        }


		protected override void OnRenderUI( GuiRenderer renderer )
		{
			// A zero-percent value converts to the control's local origin. The switches then add
			// 0, 0.5 or 1 per alignment, and the same alignment is passed on to AddText.
			ScaleValue pos = new ScaleValue(ScaleType.Percents, new Vec2(0, 0));
			Vec2 localPos = GetLocalOffsetByValue(pos);

            string localizedText;

            if (SupportLocalization)
                localizedText = LanguageManager.Instance.Translate("UISystem", Text);
            else
                localizedText = Text;

			switch (textHorizontalAlign)
			{
				case HorizontalAlign.Left:
					localPos.X += 0;
					break;
				case HorizontalAlign.Center:
					localPos.X += 0.5f;
					break;
				case HorizontalAlign.Right:
					localPos.X += 1;
					break;
			}

			switch (textVerticalAlign)
			{
				case VerticalAlign.Top:
					localPos.Y += 0;
					break;
				case VerticalAlign.Center:
					localPos.Y += 0.5f;
					break;
				case VerticalAlign.Bottom:
					localPos.Y += 1;
					break;
			}

			// Without WordWrap, the whole string, newlines included, goes to AddText in one call.
			if (!wordWrap)
			{
				RenderString(renderer, localPos, localizedText);
			}
			else
			{
				Font font = this.font;
				if (font == null)
					font = renderer.DefaultFont;

				Vec2 screenPos = this.GetScreenPosition();
				// Resets localPos from the control's screen position, so the offsets are not added
				// twice.
				localPos = ScreenToLocal(screenPos);

				// Splits only on CR and LF. RemoveEmptyEntries also drops the empty piece between
				// \r and \n and any blank lines.
				string[] lines = localizedText.Split(new char[] {'\n', '\r'},StringSplitOptions.RemoveEmptyEntries);

				switch (textHorizontalAlign)
				{
					case HorizontalAlign.Left:
						localPos.X += 0;
						break;
					case HorizontalAlign.Center:
						localPos.X += 0.5f;
						break;
					case HorizontalAlign.Right:
						localPos.X += 1;
						break;
				}

				switch (textVerticalAlign)
				{
					case VerticalAlign.Top:
						localPos.Y += 0;
						break;
					case VerticalAlign.Center:
						localPos.Y += 0.5f;
						break;
					case VerticalAlign.Bottom:
						localPos.Y += 1;
						break;
				}

				screenPos = this.LocalToScreen(localPos);
				// Moves the block up so that its middle or bottom, not its first line, sits on the
				// anchor; for example, three centered lines move up one font height.
				switch (textVerticalAlign)
				{
					case VerticalAlign.Center:
						screenPos.Y -= font.Height * (lines.Length - 1) * 0.5f;
						break;
					case VerticalAlign.Bottom:
						screenPos.Y -= font.Height * (lines.Length - 1);
						break;
				}
				foreach(string line in lines)
				{
					// Each line's screen position is converted back to local because RenderString
					// takes local coordinates.
					localPos = ScreenToLocal(screenPos);
					RenderString(renderer, localPos, line);
					screenPos.Y += font.Height;
				}
			}
		}

		private void RenderString(GuiRenderer renderer, Vec2 localPos, string localizedText)
		{
			// Draws six shadow copies from a ShadowOffset value (x, y), at (x, y), (-x, y), (-x,
			// -y), (x, -y), (0, -y) and (0, y), by flipping signs on the field between calls.
			if (shadow)
			{
				// The shadow color is tinted by the total color multiplier and clamped to 0..1 per
				// channel before use.
				ColorValue color = shadowColor * GetTotalColorMultiplier();
				color.Clamp( new ColorValue( 0, 0, 0, 0 ), new ColorValue( 1, 1, 1, 1 ) );
				ScaleValue back = ShadowOffset;
				renderer.AddText( this.font, localizedText,
								LocalToScreen( localPos + GetLocalOffsetByValue( ShadowOffset ) ),
								TextHorizontalAlign, TextVerticalAlign, color );
				Vec2 k = ShadowOffset.Value;
				k.X *= -1;
				shadowOffset.Value = k;
				renderer.AddText( this.font, localizedText,
								LocalToScreen( localPos + GetLocalOffsetByValue( ShadowOffset ) ),
								TextHorizontalAlign, TextVerticalAlign, color );
				k.Y *= -1;
				shadowOffset.Value = k;
				renderer.AddText( this.font, localizedText,
								LocalToScreen( localPos + GetLocalOffsetByValue( ShadowOffset ) ),
								TextHorizontalAlign, TextVerticalAlign, color );
				k.X *= -1;
				shadowOffset.Value = k;
				renderer.AddText( this.font, localizedText,
								LocalToScreen( localPos + GetLocalOffsetByValue( ShadowOffset ) ),
								TextHorizontalAlign, TextVerticalAlign, color );
				k.X = 0;
				shadowOffset.Value = k;
				renderer.AddText( this.font, localizedText,
								LocalToScreen( localPos + GetLocalOffsetByValue( ShadowOffset ) ),
								TextHorizontalAlign, TextVerticalAlign, color );
				k.Y *= -1;
				shadowOffset.Value = k;
				renderer.AddText( this.font, localizedText,
								LocalToScreen( localPos + GetLocalOffsetByValue( ShadowOffset ) ),
								TextHorizontalAlign, TextVerticalAlign, color );
				// Puts back the saved offset so the next call starts from the configured value.
				ShadowOffset = back;
			}
			ColorValue color1 = textColor * GetTotalColorMultiplier();
			color1.Clamp( new ColorValue( 0, 0, 0, 0 ), new ColorValue( 1, 1, 1, 1 ) );

			// The main text is drawn last so that it sits on top of the shadow copies.
			renderer.AddText( this.font, localizedText, LocalToScreen( localPos ), TextHorizontalAlign, TextVerticalAlign, color1 );
		}
	}
}
