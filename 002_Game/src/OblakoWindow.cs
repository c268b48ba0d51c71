/*
 * Provides a control panel for steering the map entity "Oblako_0". The panel slides up from Y = 1
 * to its layout position, then slides back down before detaching. Direction buttons set bits in
 * oblakoMove on press and clear them all on release, and OnTick moves the entity inside a fixed
 * box. Rain shows the "Rain" particle until a delegate queued with HOFunctorMgr hides it.
 * Meanwhile each tick calls doAction on "badtree" objects inside the particle's bounds. Molnia
 * briefly shows its particle and casts a ray downward, lighting "Fakel" objects. Simulation is
 * switched on, and this control ticks the entity world every frame.
 */
using System;
using Engine;
using Engine.Renderer;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.FileSystem;
using Engine.EntitySystem;
using Engine.SoundSystem;
using Engine.UISystem;
using Engine.Utils;
using GameCommon;
using GameEntities;

namespace Game
{
    public class OblakoWindow : Control
    {
        /// <summary>
        /// Found by name on attach; it is null when the map has no such entity.
        /// </summary>
        HOCollected Oblako = null;
        /// <summary>
        /// The layout position, saved before the window is moved off to Y = 1; the slide-in stops
        /// at its Y.
        /// </summary>
        Control.ScaleValue targetVal;
        /// <summary>
        /// The status moves through FadeOn, Shown, FadeOff and Hidden, and the panel detaches after
        /// reaching Hidden.
        /// </summary>
        WindowStatus winStatus = WindowStatus.WindowHidden;
        Control window;

        /// <summary>
        /// True while the rain particle is visible; it drives the per-tick tree check.
        /// </summary>
        bool isRain;

        protected override void OnAttach()
        {
            base.OnAttach();

            window = ControlDeclarationManager.Instance.CreateControl("Gui\\MyGUI\\Oblako.gui");
            winStatus = WindowStatus.WindowFadeOn;
            
            targetVal = window.Position;
            Control.ScaleValue v = targetVal;
            Vec2 pos = v.Value;
            pos.Y = 1f;
            v.Value = pos;
            window.Position = v;
            
            Controls.Add(window);

            ((Button)window.Controls["buttonDOWN"]).MouseDown += new MouseButtonDelegate(delegate(Control sender, EMouseButtons button) { oblakoMove |= OblakoMove.Down; });
            ((Button)window.Controls["buttonUP"]).MouseDown += new MouseButtonDelegate(delegate(Control sender, EMouseButtons button) { oblakoMove |= OblakoMove.Up; });
            ((Button)window.Controls["buttonLEFT"]).MouseDown += new MouseButtonDelegate(delegate(Control sender, EMouseButtons button) { oblakoMove |= OblakoMove.Left; });
            ((Button)window.Controls["buttonRIGHT"]).MouseDown += new MouseButtonDelegate(delegate(Control sender, EMouseButtons button) { oblakoMove |= OblakoMove.Right; });

            ((Button)window.Controls["buttonDOWN"]).MouseUp += new MouseButtonDelegate(MyButton_Up);
            ((Button)window.Controls["buttonUP"]).MouseUp += new MouseButtonDelegate(MyButton_Up);
            ((Button)window.Controls["buttonLEFT"]).MouseUp += new MouseButtonDelegate(MyButton_Up);
            ((Button)window.Controls["buttonRIGHT"]).MouseUp += new MouseButtonDelegate(MyButton_Up);

            ((Button)window.Controls["buttonRain"]).Click += new Button.ClickDelegate(MyButton_ClickRain);
            ((Button)window.Controls["buttonMolnia"]).Click += new Button.ClickDelegate(MyButton_ClickMolnia);
            ((Button)window.Controls["Close"]).Click += new Button.ClickDelegate(CloseButton_Click);

            // A direct cast: a null lookup stays null, but an entity of another type throws.
            Oblako = (HOCollected)Entities.Instance.GetByName("Oblako_0");
            if(Oblako != null)
            {
                // The Shadow mesh is visible only while the panel is open; HideForm hides it
                // again.
                MapObjectAttachedMesh mo = Oblako.GetAttachedMeshByAlias("Shadow");
                if (mo != null)
                    mo.Visible = true;
            }

            EntitySystemWorld.Instance.Simulation = true;
        }

        protected override bool OnCreate()
        {
            bool ret = base.OnCreate();
            EntitySystemWorld.Instance.Simulation = true;

            return ret;

        }


        // button events
        private void MyButton_Click(object sender)
        {
            HideForm();
            EntitySystemWorld.Instance.ResetExecutedTime();
        }

        private void MyButton_ClickRain(object sender)
        {
            if(Oblako != null)
            {
                MapObjectAttachedObject mo = Oblako.GetAttachedObjectByAlias("Rain");
                if (mo != null)
                {
                    MapObjectAttachedParticle  moparticle = mo as MapObjectAttachedParticle;
                    if (moparticle != null)
                    {
                        moparticle.Visible = true;
                        isRain = true;
                        // The delegate is queued with 0 + 0.5 × 10 = 5 as its first argument. It
                        // hides the rain and clears isRain, which stops the tree checks.
                        HOFunctorMgr.Instance.AddFunctor((0) + 0.5f * 10, (Func)delegate(object arg)
                        {
                            moparticle.Visible = false;
                            isRain = false;
                            return (0);
                        }, null);


                    }
                }
            }
        }

        private void MyButton_ClickMolnia(object sender)
        {
            if (Oblako != null)
            {
                MapObjectAttachedObject mo = Oblako.GetAttachedObjectByAlias("Molnia");
                if (mo != null)
                {
                    MapObjectAttachedParticle moparticle = mo as MapObjectAttachedParticle;
                    if (moparticle != null)
                    {
                        moparticle.Visible = true;
                        // Queued with 0.5 × 2 = 1, a shorter value than rain's 5. No flag is set,
                        // because lightning has no per-tick effect.
                        HOFunctorMgr.Instance.AddFunctor((0) + 0.5f * 2, (Func)delegate(object arg)
                        {
                            moparticle.Visible = false;
                            return (0);
                        }, null);

                        Ray ray = new Ray();
                        ray.Origin = Oblako.Position;
                        // The ray starts at the entity's position and points along negative Z with
                        // length 100.
                        ray.Direction = new Vec3(0, 0, -100);
                        Map.Instance.GetObjects(ray, delegate(MapObject obj, float scale)
                        {
                            if (obj != null)
                                if (obj.Name.StartsWith("Fakel"))
                                {
                                    // Only "Fakel" objects with a "Fire" attachment react. The
                                    // fire is shown with no timer to hide it again, and an
                                    // HOCollected object is also set to Work and acted on.
                                    MapObjectAttachedObject fire = obj.GetAttachedObjectByAlias("Fire");
                                    if (fire != null)
                                    {
                                        fire.Visible = true;
                                        HOCollected collected = obj as HOCollected;
                                        if (collected != null)
                                        {
                                            collected.Status = HOStatus.Work;
                                            collected.doAction();
                                        }
                                    }

                                }




                            if (obj == null)
                                return false;

                            return true;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Bit flags, so held buttons combine: Down | Left = 5 moves along both axes at once.
        /// </summary>
        enum OblakoMove
        {
            None = 0,
            Down = 1,
            Up = 2,
            Left = 4,
            Right = 8,
        }

        OblakoMove oblakoMove = OblakoMove.None;

        /// <summary>
        /// Any release clears every bit, so letting go of one of two held buttons stops all
        /// movement.
        /// </summary>
        private void MyButton_Up(Control sender, EMouseButtons button)
        {
            oblakoMove = OblakoMove.None;
        }

        private void CloseButton_Click(object sender)
        {
            HideForm();
        }

        protected override bool OnKeyDown(KeyEvent e)
        {
            if (base.OnKeyDown(e))
                return true;
            // F8 toggles the simulation that OnCreate and OnAttach switch on.
            if (e.Key == EKeys.F8)
            {
                EntitySystemWorld.Instance.Simulation = !EntitySystemWorld.Instance.Simulation;
                return true;
            }
            if (e.Key == EKeys.Escape)
            {
                HideForm();
                return true;
            }

            return false;
        }




        public void HideForm()
        {
            // Closing takes two phases. From Shown this only starts the slide-out. OnTick then
            // sets Hidden and calls HideForm again, which hides all children and detaches. A call
            // during FadeOn or FadeOff changes no state.
            if (winStatus == WindowStatus.WindowShown)
                winStatus = WindowStatus.WindowFadeOff;
            else
                if (winStatus == WindowStatus.WindowHidden)
                {

                    foreach (Control control in Controls)
                    {
                        control.Visible = false;
                    }
                    SetShouldDetach();
                }
            
            // The shadow is hidden on every call, even when the window status is left as it is.
            if (Oblako != null)
            {
                MapObjectAttachedMesh mo = Oblako.GetAttachedMeshByAlias("Shadow");
                if (mo != null)
                    mo.Visible = false;
            }
        }

        protected override void OnTick(float delta)
        {
            base.OnTick(delta);

            if (Oblako != null && oblakoMove != OblakoMove.None)
            {
                Vec3 pos = Oblako.Position;
                // Ten units per unit of delta. Down and Up move along X, while Left and Right move
                // along Y.
                float speed = 10;
                if ((oblakoMove & OblakoMove.Down) == OblakoMove.Down)
                    pos.X -= delta * speed;

                if ((oblakoMove & OblakoMove.Up) == OblakoMove.Up)
                    pos.X += delta * speed;

                if ((oblakoMove & OblakoMove.Left) == OblakoMove.Left)
                    pos.Y += delta * speed;
                
                if ((oblakoMove & OblakoMove.Right) == OblakoMove.Right)
                    pos.Y -= delta * speed;

                // Clamps the entity to X in [-10, 16] and Y in [-25, -10]; for example, Y = -9.5
                // becomes -10.
                if (pos.X > 16)
                    pos.X = 16;

                if (pos.X < -10)
                    pos.X = -10;

                if (pos.Y > -10)
                    pos.Y = -10;

                if (pos.Y < -25)
                    pos.Y = -25;
                
                Oblako.Position = pos;
            }

            if(isRain)
            {
                // The rain volume is the particle's world bounds, re-read every tick. Each
                // "badtree" HOCollected inside gets doAction on every tick for as long as the rain
                // lasts.
                MapObjectAttachedObject mo = Oblako.GetAttachedObjectByAlias("Rain");
                if (mo != null)
                {
                    MapObjectAttachedParticle particle = mo as MapObjectAttachedParticle;
                    if (particle != null)
                    {
                        if (particle.SceneNode != null)
                        {
                            Bounds bounds = particle.SceneNode.GetWorldBounds();
                            Map.Instance.GetObjects(bounds, delegate(MapObject obj)
                            {
                                if (obj != null)
                                    if (obj.Name.StartsWith("badtree"))
                                    {
                                        HOCollected col = obj as HOCollected;
                                        if (col != null)
                                            col.doAction();
                                    }
                            });
                        }
                    }
                }
            }

            if (winStatus == WindowStatus.WindowFadeOn)
            {
                Control.ScaleValue v = window.Position;
                Vec2 pos = v.Value;
                // Slides up 0.5 per unit of delta. For example, going from 1 to a target Y of 0.25
                // takes 1.5 units.
                pos.Y -= 1f * delta * 0.5f;
                if (pos.Y < targetVal.Value.Y)
                {
                    pos.Y = targetVal.Value.Y;
                    winStatus = WindowStatus.WindowShown;
                }

                v.Value = pos;
                window.Position = v;
            }
            else
                if (winStatus == WindowStatus.WindowFadeOff)
                {
                    Control.ScaleValue v = window.Position;
                    Vec2 pos = v.Value;
                    pos.Y += 1f * delta * 0.5f;
                    // Once the window is past Y = 1, the status becomes Hidden and HideForm
                    // finishes the detach. The position is still written afterwards.
                    if (pos.Y > 1f)
                    {
                        winStatus = WindowStatus.WindowHidden;
                        HideForm();
                    }

                    v.Value = pos;
                    window.Position = v;
                }

            // The entity world advances only through this call while the panel is attached.
            if(EntitySystemWorld.Instance != null)
                EntitySystemWorld.Instance.Tick();
        }
    }
}
