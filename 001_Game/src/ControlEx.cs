/*
 * Draws a UI control's back texture as a quad rotated about a screen point. Rotate stores the
 * angle and center in a RotateData, which caches the sine and cosine whenever the angle changes.
 * ResetRotate, or a zero angle, discards that data, and rendering then falls back to the base
 * control. OnRenderUI rotates each corner of the screen rectangle about the center through the
 * static Rotate, which scales by the default camera's aspect ratio, and emits two textured
 * triangles.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.Utils;

namespace Game
{
    public class ControlEx : Control
    {
        public class RotateData
        {
            protected float _angle;

            protected float _sinAngle;

            protected Control _control;

            /// <summary>
            /// Starts at 1 because a zero angle never runs the Angle setter body, as it equals the
            /// initial _angle, yet must still give the identity rotation.
            /// </summary>
            protected float _cosAngle = 1f;

            protected Vec2 _rotationCenter = new Vec2(0f, 0f);

            protected bool _useRotationCentre = true;

            public float Angle
            {
                get
                {
                    return _angle;
                }
                set
                {
                    if (_angle != value)
                    {
                        _angle = value;
                        // set sinAngle, cosAngle
                        float radian = MathFunctions.DegToRad(_angle);
                        // A zero angle gets exact values (sin 0, cos 1) rather than the
                        // trigonometric results.
                        if (radian != 0f)
                        {
                            _sinAngle = (float)Math.Sin(radian);
                            _cosAngle = (float)Math.Cos(radian);
                        }
                        else
                        {
                            _sinAngle = 0f;
                            _cosAngle = 1.0f;
                        }
                    }
                }
            }

            public Vec2 RotationCenter
            {
                get
                {
                    // When false, the getter returns the control's current rectangle center, so
                    // the pivot follows the control if it moves or resizes.
                    if (_useRotationCentre)
                        return _rotationCenter;
                    else
                        return _control.GetScreenRectangle().GetCenter();
                }
                set
                {
                    _rotationCenter = value;
                }
            }

            public Control Control
            {
                get { return _control; }
                set { _control = value; }
            }

            public RotateData(Control control)
            {
                _control = control;
            }

            public Vec2 Rotate(Vec2 vec)
            {
                return Game.ControlEx.Rotate(Control, vec, _sinAngle, _cosAngle, _angle);
            }

            public bool UseRotationCentre
            {
                get { return _useRotationCentre; }
                set { _useRotationCentre = value; }
            }
        }

        /// <summary>
        /// Null means no rotation is applied.
        /// </summary>
        protected ControlEx.RotateData _rotateData;

        public void ResetRotate()
        {
            _rotateData = null;
        }

        /// <summary>
        /// The angle is in degrees. Passing 0 discards any existing rotation instead of storing a
        /// zero angle.
        /// </summary>
        public void Rotate(float angleDegree, Vec2 center)
        {
            if (angleDegree != 0)
            {
                if (_rotateData == null)
                    _rotateData = new RotateData(this);

                _rotateData.RotationCenter = center;
                _rotateData.Angle = angleDegree;
                // The stored point is used only when it differs from the present center. If they
                // are equal, the pivot tracks the live center from then on.
                _rotateData.UseRotationCentre = GetScreenRectangle().GetCenter() != center;
            }
            else
                ResetRotate();
        }

        /// <summary>
        /// Renders the Gui item with the given renderer.
        /// </summary>
        /// <param name="renderer">The renderer being used.</param>
        protected override void OnRenderUI(GuiRenderer renderer)
        {
            if (this._rotateData == null)
            {
                base.OnRenderUI(renderer);
                return;
            }

            Rect rect = GetScreenRectangle();
            // Each corner is shifted so the pivot is the origin, rotated, then shifted back.
            Vec2 lt = _rotateData.Rotate(rect.LeftTop - _rotateData.RotationCenter) + _rotateData.RotationCenter;
            Vec2 lb = _rotateData.Rotate(rect.LeftBottom - _rotateData.RotationCenter) + _rotateData.RotationCenter;
            Vec2 rt = _rotateData.Rotate(rect.RightTop - _rotateData.RotationCenter) + _rotateData.RotationCenter;
            Vec2 rb = _rotateData.Rotate(rect.RightBottom - _rotateData.RotationCenter) + _rotateData.RotationCenter;

            List<GuiRenderer.TriangleVertex> vertices = new List<GuiRenderer.TriangleVertex>(6);

            // The texture coordinates span (0,0) at left-top to (1,1) at right-bottom. Triangles
            // lt-rt-lb and rb-lb-rt together cover the rotated quad with the whole texture.
            vertices.Add(new GuiRenderer.TriangleVertex(lt, ColorMultiplier, new Vec2(0, 0)));
            vertices.Add(new GuiRenderer.TriangleVertex(rt, ColorMultiplier, new Vec2(1, 0)));
            vertices.Add(new GuiRenderer.TriangleVertex(lb, ColorMultiplier, new Vec2(0, 1)));

            vertices.Add(new GuiRenderer.TriangleVertex(rb, ColorMultiplier, new Vec2(1, 1)));
            vertices.Add(new GuiRenderer.TriangleVertex(lb, ColorMultiplier, new Vec2(0, 1)));
            vertices.Add(new GuiRenderer.TriangleVertex(rt, ColorMultiplier, new Vec2(1, 0)));

            renderer.AddTriangles(vertices, BackTexture, false);
        }

        public static Vec2 Rotate(Control control, Vec2 vector, float sinA, float cosA, float angleDegree)
        {
            Vec2 ret;

            // With aspect ratio a, this reduces to X' = x·cos − y·sin/a and Y' = x·sin·a + y·cos.
            // For example, at 90° with a = 2, the vector (1,0) becomes (0,2) and (0,1) becomes
            // (−0.5,0).
            ret.X = (vector.X * cosA * RendererWorld.Instance.DefaultCamera.AspectRatio - vector.Y * sinA) / RendererWorld.Instance.DefaultCamera.AspectRatio;
            ret.Y = (vector.X * sinA + vector.Y * cosA / RendererWorld.Instance.DefaultCamera.AspectRatio) * RendererWorld.Instance.DefaultCamera.AspectRatio;

            return ret;
        }
    }
}
