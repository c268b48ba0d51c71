/*
 * A short-lived star sprite for the UI that appears after a random delay, animates its alpha and
 * texture coordinates, and then asks to be detached. The constructor stores either a relative
 * position or a Control.ScaleValue position. OnAttach loads the texture, sizes the control to that
 * texture in pixels and places it. OnTick then runs one of two animations, chosen by m_effectType:
 * a fixed-place fade with a shrinking texture window, or a downward drift that fades in and out.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.UISystem;
using Engine.Renderer;

namespace Game
{
    using Engine.EntitySystem;


    public class EffectStar : Control
    {
        Vec2 m_pos;
        ColorValue m_color;
        /// <summary>
        /// Picks the texture in OnAttach: values 0 to 5 load star0.dds to star5.dds.
        /// </summary>
        int m_type;
        /// <summary>
        /// Public and not set by either constructor, so it stays 0 unless the caller changes it. 0
        /// selects the in-place flash and 1 selects the falling fade in OnTick.
        /// </summary>
        public int m_effectType;
        Control.ScaleValue m_scalePos;

        /// <summary>
        /// Starts negative so each star waits before showing. For a NextFloat result of 0.5 the
        /// start is -1.5, so the star stays hidden until 1.5 of accumulated delta has passed.
        /// </summary>
        public float localTime = World.Instance.Random.NextFloat() * 2f - 2.5f;
        
        public EffectStar(Vec2 a_pos, int a_type, ColorValue a_color)
			: base()
        {
            m_pos = a_pos;
            m_color = a_color;
            m_type = a_type;
        }

        public EffectStar(Control.ScaleValue a_pos, int a_type, ColorValue a_color)
			: base()
        {
            // NaN in m_pos is the marker that OnAttach checks to use m_scalePos instead of a
            // relative vector.
            m_pos = new Vec2(float.NaN, float.NaN);
            m_scalePos = a_pos;
            m_color = a_color;
            m_type = a_type;
        }

        protected override void OnAttach()
        {
            base.OnAttach();
            // The star stays hidden until OnTick finds localTime has reached the visible window.
            base.Visible = false;
            switch (m_type)
            {
                case 0:
                    this.BackTexture = Engine.Renderer.TextureManager.Instance.Load(@"Gui\MyGUI\Effects\star0.dds", Engine.Renderer.Texture.Type.Type2D, 0);
                    break;
                case 1:
                    this.BackTexture = Engine.Renderer.TextureManager.Instance.Load(@"Gui\MyGUI\Effects\star1.dds", Engine.Renderer.Texture.Type.Type2D, 0);
                    break;
                case 2:
                    this.BackTexture = Engine.Renderer.TextureManager.Instance.Load(@"Gui\MyGUI\Effects\star2.dds", Engine.Renderer.Texture.Type.Type2D, 0);
                    break;
                case 3:
                    this.BackTexture = Engine.Renderer.TextureManager.Instance.Load(@"Gui\MyGUI\Effects\star3.dds", Engine.Renderer.Texture.Type.Type2D, 0);
                    break;
                case 4:
                    this.BackTexture = Engine.Renderer.TextureManager.Instance.Load(@"Gui\MyGUI\Effects\star4.dds", Engine.Renderer.Texture.Type.Type2D, 0);
                    break;
                case 5:
                    this.BackTexture = Engine.Renderer.TextureManager.Instance.Load(@"Gui\MyGUI\Effects\star5.dds", Engine.Renderer.Texture.Type.Type2D, 0);
                    break;
            }
            this.ColorMultiplier = m_color;

            // The control size becomes the texture's source size in pixels, so the star is drawn
            // at its native resolution.
            ScaleValue v = base.Size;
            v.Type = ScaleType.Pixels;
            v.Value = new Vec2(BackTexture.SourceSize.X, BackTexture.SourceSize.Y);
            base.Size = v;

            if (float.IsNaN(m_pos.X))
            {
                base.Position = m_scalePos;
                // The half-size shift is only applied when the position is also in pixels, so the
                // given point becomes the centre. For a 32x32 texture at (100,100) the top-left
                // ends at (84,84).
                if (base.Position.Type == base.Size.Type) 
                {
                    Vec2 s = base.Position.Value;
                    s -= base.Size.Value * 0.5f;
                    Control.ScaleValue p = base.Position;
                    p.Value = s;
                    base.Position = p;
                }
            }
            else
            {
                // A relative m_pos is combined with centre alignment on both axes.
                ScaleValue t = base.Position;
                t.Type = ScaleType.Relative;
                t.Value = m_pos;
                base.Position = t;
                base.VerticalAlign = VerticalAlign.Center;
                base.HorizontalAlign = HorizontalAlign.Center;
            }
        }

        protected override void OnTick(float delta)
        {
            this.localTime += delta;
            if (m_effectType == 0)
            {
                if (localTime < 0f)
                {
                    base.Visible = false;
                    return;
                }
                // For type 0 the visible window is localTime from 0 to 0.5. Alpha rises as
                // localTime*4 up to 0.25 and then falls, so at 0.125 alpha is 0.5 and at 0.375 it
                // is again 0.5.
                if (localTime < 0.5f)
                {
                    base.Visible = true;
                    if (localTime < 0.25f)
                    {
                        ColorValue c = base.ColorMultiplier;
                        c.Alpha = localTime * 4;
                        base.ColorMultiplier = c;
                    }
                    else
                    {
                        ColorValue c = base.ColorMultiplier;
                        c.Alpha = 1f - (localTime - 0.25f) * 4;
                        base.ColorMultiplier = c;
                    }
                    // The sampled texture rectangle runs from 1-1/m to 1/m with m = localTime*2.
                    // At localTime 0.25 it spans -1..2, and at 0.5 it reaches exactly 0..1, the
                    // full texture.
                    float m_frames = localTime * 2;
                    Rect rc = base.BackTextureCoord;
                    rc.Bottom = 1f / m_frames;
                    rc.Top = 1f - 1f / m_frames;
                    rc.Left = 1f - 1f / m_frames;
                    rc.Right = 1f / m_frames;
                    base.BackTextureCoord = rc;
                }

                else
                {
                    // Past 0.5 the star requests removal instead of drawing again.
                    base.SetShouldDetach();
                }
            }
            else if (m_effectType == 1)
            {
                // For type 1 the position is read back as relative and moved down by delta each
                // tick. Because m_pos is overwritten here, the NaN marker plays no further role.
                ScaleValue sv = base.Position;
                sv.Type = ScaleType.Relative;
                m_pos = sv.Value;
                m_pos.Y = m_pos.Y + delta;
                sv.Value = m_pos;
                base.Position = sv;
                base.BackTextureCoord = new Rect(0f, 0f, 1.0f, 1.0f);
                // The fade is driven by vertical position, not time. t = Y+0.5, so the star is
                // hidden above Y=-0.5 and alpha rises as t*2 until Y=0. For example Y=-0.25 gives
                // alpha 0.5. Alpha then falls to 0 at Y=0.5, where the star detaches.
                float t = m_pos.Y + 0.5f;
                if (t < 0f)
                {
                    base.Visible = false;
                    ColorValue z = base.ColorMultiplier;
                    z.Alpha = 0f;
                    base.ColorMultiplier = z;
                }
                else if (t < 0.5f)
                {
                    base.Visible = true;
                    ColorValue z = base.ColorMultiplier;
                    z.Alpha = t * 2;
                    base.ColorMultiplier = z;
                }
                else if (t < 1f)
                {
                    ColorValue z = base.ColorMultiplier;
                    z.Alpha = 1f - (t - 0.5f) * 2;
                    base.ColorMultiplier = z;
                }
                else
                {
                    base.SetShouldDetach();
                    base.Visible = false;
                }
            }
        }
    }
}
