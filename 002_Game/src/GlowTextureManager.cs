/*
 * Renders a chosen set of map objects into an off-screen render texture the size of the video
 * mode, and keeps a pulsing glow intensity alongside it. Callers add or remove objects with
 * AddGlow and RemoveGlow, and each call that changes the set runs ActivateGlowRender. That method
 * copies the default camera into the glow camera, enables the "Glow" compositor and turns on
 * automatic updates of the render target. While the target renders, the nested listener hides
 * every other visible map child and switches off scene effects, then restores them and marks the
 * pass done. DeactivateGlowRender then stops updates, records the screen rectangle the glowing
 * objects cover and restarts the pulse, after which GlowTexture returns the texture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Engine;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace Game
{
	/// <summary>
	/// Glow texture manager.
	/// </summary>
	class GlowTextureManager
	{
		/// <summary>
		/// Camera and viewport that render the glow target; both are rebuilt by CreateGlowTexture
		/// and disposed by DestroyGlowTexture.
		/// </summary>
		Engine.Renderer.Camera _glowCamera;
		Engine.Renderer.Viewport _glowViewport;

		Engine.Renderer.Texture _glowTexture;
		Engine.Renderer.RenderTexture _glowRenderTexture;
		/// <summary>
		/// Listener on the render target that hides other objects during the glow pass and moves
		/// the render stage from Activated to Done.
		/// </summary>
		GlowTargetListener _listener;

		/// <summary>
		/// Screen-space bounds of the glowing objects, set by CalculateTextCoords when glow
		/// rendering is deactivated.
		/// </summary>
		Rect _rect = new Rect( 0, 0, 0, 0 );
		/// <summary>
		/// Pulse phase that moves between 0 and 1.5; _glowCoeffDirection is true while it rises.
		/// </summary>
		float _glowCoeff = 0.0f;
		float _glowValue = 0.0f;
		bool _glowCoeffDirection = true;

		/// <summary>
		/// Set of objects to glow; only the keys are used, and every stored value is 0.
		/// </summary>
		Dictionary<MapGeneralObject, int> _objectsToGlow = new Dictionary<MapGeneralObject, int>();

		static GlowTextureManager _instance = null;
		/// <summary>
		/// The map event is subscribed only if a map exists when the singleton is first created.
		/// </summary>
		public GlowTextureManager()
		{
			if( Map.Instance != null )
				Map.Instance.RemoveObjectFromNodesEvent += Instance_RemoveObjectFromNodesEvent;

			CreateGlowTexture();

			RenderSystem.Instance.RenderSystemEvent += 
				new RenderSystem.RenderSystemEventDelegate( Instance_RenderSystemEvent );
		}

		/// <summary>
		/// DeviceLost is ignored; on DeviceRestored, ActivateGlowRender rebuilds the texture if the
		/// viewport is missing or its size no longer matches.
		/// </summary>
		void Instance_RenderSystemEvent( RenderSystemEvents name )
		{
			switch( name ) 
			{
			case RenderSystemEvents.DeviceLost:
				break;
			case RenderSystemEvents.DeviceRestored:
				ActivateGlowRender();
				break;
			}
		}

		/// <summary>
		/// Objects that are not MapGeneralObject become null, which RemoveGlow ignores.
		/// </summary>
		void Instance_RemoveObjectFromNodesEvent( MapObject obj )
		{
			RemoveGlow( obj as MapGeneralObject );
		}



		/// <summary>
		/// Lazily creates the single manager on first access, which also builds the glow texture.
		/// </summary>
		public static GlowTextureManager Instance
		{
			get
			{
				if( _instance == null )
					_instance = new GlowTextureManager();
				return _instance;
			}
		}


		/// <summary>
		/// Create glow texture
		/// </summary>
		public void CreateGlowTexture()
		{
			// Any previous texture is released first, so calling this again replaces resources
			// rather than adding more.
			DestroyGlowTexture();

			if( RenderSystem.Instance != null && EngineApp.Instance != null &&
				TextureManager.Instance != null )
			{
				// While the device is lost, no texture is created and the fields stay null until a
				// later activation retries.
				if( RenderSystem.Instance.IsDeviceLost() )
					return;

				int textureWidth = EngineApp.Instance.VideoMode.X;
				int textureHeight = EngineApp.Instance.VideoMode.Y;
				string textureName = TextureManager.Instance.GetUniqueName( "GlowTex" );
				_glowTexture = TextureManager.Instance.Create( textureName,
					Texture.Type.Type2D, new Vec2i( textureWidth, textureHeight ), 1, 0, PixelFormat.A8R8G8B8, Texture.Usage.RenderTarget );

				// The texture is created with RenderTarget usage, so its first buffer provides the
				// render target the viewport is added to.
				_glowRenderTexture = _glowTexture.GetBuffer().GetRenderTarget();

				_glowCamera = SceneManager.Instance.CreateCamera( "GlowCamera" );

				_glowViewport = _glowRenderTexture.AddViewport( _glowCamera );
				// A transparent black clear leaves only the glowing objects in the texture.
				_glowViewport.SetClearEveryFrame( true );
				_glowViewport.BackgroundColor = new ColorValue( 0.0f, 0.0f, 0.0f, 0.0f );

				// Updates start off and are switched on only by ActivateGlowRender.
				_glowRenderTexture.AutoUpdate = false;

				//create render listener
				_listener = new GlowTargetListener( this );
				_glowRenderTexture.AddListener( _listener );
			}
		}

		/// <summary>
		/// Destroy glow texture
		/// </summary>
		public void DestroyGlowTexture()
		{
			// The compositor is removed before the viewport is disposed. The listener is removed
			// only while the render texture reference is still set.
			if( _glowViewport != null )
			{
				_glowViewport.RemoveCompositor( "Glow" );
				_glowViewport.Dispose();
				_glowViewport = null;
			}

			if( _listener != null && _glowRenderTexture != null )
			{
				_glowRenderTexture.RemoveListener( _listener );
				_listener.Dispose();
				_listener = null;
			}

			if( _glowCamera != null )
			{
				_glowCamera.Dispose();
				_glowCamera = null;
			}

			if( _glowTexture != null )
			{
				_glowTexture.Dispose();
				_glowTexture = null;
			}
		}


		/// <summary>
		/// Collected objects with DisableGlow set are never registered. Glow rendering is
		/// reactivated only when the object was not already in the set.
		/// </summary>
		public void AddGlow( Engine.MapSystem.MapGeneralObject obj )
		{
			if( obj != null )
			{
				if( obj is GameEntities.HOCollected )
				{
					GameEntities.HOCollected col = obj as GameEntities.HOCollected;

					if( !col.DisableGlow )
					{
						if( RegisterGlowObject( obj ) )
							ActivateGlowRender();
					}
				}
				else
				{
					if( RegisterGlowObject( obj ) )
						ActivateGlowRender();
				}
			}
		}

		/// <summary>
		/// Resolves the scene node's UserData to a map object; other UserData types reach AddGlow
		/// as null and are ignored.
		/// </summary>
		public void AddGlow( SceneNode node )
		{
			if( node != null && node.UserData != null )
			{
				MapGeneralObject obj = node.UserData as MapGeneralObject;
				AddGlow( obj );
			}
		}

		public void RemoveGlow( SceneNode node )
		{
			if( node != null && node.UserData != null )
			{
				MapGeneralObject obj = node.UserData as MapGeneralObject;
				RemoveGlow( obj );
			}
		}

		/// <summary>
		/// Rendering is reactivated only if the object was actually in the set.
		/// </summary>
		public void RemoveGlow( MapGeneralObject obj )
		{
			if( obj != null && UnregisterGlowObject( obj ) )
				ActivateGlowRender();
		}

		/// <summary>
		/// Clears the whole set, reactivating rendering only if it was non-empty.
		/// </summary>
		public void RemoveGlow()
		{
			if( UnregisterGlowAll() )
				ActivateGlowRender();
		}

		public Engine.Renderer.Camera Camera
		{
			get { return _glowCamera; }
		}

		public Engine.Renderer.Texture GlowTexture
		{
			get
			{
				// The texture is handed out only after a completed pass has been deactivated;
				// while a pass is pending, or with no objects, this returns null.
				if( HasObjectsToGlow && _listener != null && _listener.GlowRenderStage
					 == GlowRenderStage.GlowRenderDisabled )
				{
					return _glowTexture;
				}
				return null;
			}
		}

		public Dictionary<MapGeneralObject, int> ObjectsToGlow
		{ 
			get { return _objectsToGlow; } 
		}

		public void ActivateGlowRender()
		{
			// The texture is rebuilt when no viewport exists or when its pixel size differs from
			// the default viewport's, for example after a window resize.
			bool needResize = ( _glowViewport == null );

			if( !needResize && RendererWorld.Instance != null )
			{
				Viewport viewport = RendererWorld.Instance.DefaultViewport;

				if( viewport != null )
					needResize = ( _glowViewport.DimensionsInPixels.Size != viewport.DimensionsInPixels.Size );
			}

			if( needResize )
				CreateGlowTexture();

			if( _listener != null )
			{
				if( _glowCamera != null )
				{
					// Copies clip planes, projection and pose from the default camera so the glow
					// pass lines up with the main view.
					_glowCamera.NearClipDistance = RendererWorld.Instance.DefaultCamera.NearClipDistance;
					_glowCamera.FarClipDistance = RendererWorld.Instance.DefaultCamera.FarClipDistance;

					_glowCamera.AspectRatio = RendererWorld.Instance.DefaultCamera.AspectRatio;
					_glowCamera.Fov = RendererWorld.Instance.DefaultCamera.Fov;

					_glowCamera.Position = RendererWorld.Instance.DefaultCamera.Position;
					_glowCamera.FixedUp = RendererWorld.Instance.DefaultCamera.FixedUp;
					_glowCamera.Direction = RendererWorld.Instance.DefaultCamera.Direction;
				}

				// The "Glow" compositor is attached only on hardware with shader model 2, and is
				// created on first use.
				if( _glowViewport != null && RenderSystem.Instance.HasShaderModel2() )
				{
					CompositorInstance c = _glowViewport.GetCompositorInstance( "Glow" );
					if( c == null )
					{
						c = _glowViewport.AddCompositor( "Glow" );
					}
					if( c != null && !c.Enabled )
					{
						c.Enabled = true;
					}
				}

				// Marks a pass as pending; the listener moves this to Done after the viewport has
				// rendered.
				_listener.GlowRenderStage = GlowRenderStage.GlowRenderActivated;

				if( _glowRenderTexture != null )
					_glowRenderTexture.AutoUpdate = true;
			}
		}

		public void DeactivateGlowRender()
		{
			// Does nothing until the listener has reported a finished pass, so calling it too
			// early leaves the target updating.
			if( _listener != null &&
				_listener.GlowRenderStage == GlowRenderStage.GlowRenderDone )
			{
				if( _glowRenderTexture != null )
					_glowRenderTexture.AutoUpdate = false;

				if( _glowViewport != null )
				{
					CompositorInstance instance = _glowViewport.GetCompositorInstance( "Glow" );
					if( instance != null )
						instance.Enabled = false;
				}

				if( _glowTexture != null )
				{
					// Freezes the screen rectangle for the rendered image, then restarts the pulse
					// at its peak. OnTick(0) with phase 1.5 falling gives GlowValue = sin(1.5) ≈
					// 0.997, but only while objects remain.
					CalculateTextCoords();

					_glowCoeff = 1.5f;
					_glowCoeffDirection = false;
					OnTick( 0.0f );
				}

				// From here GlowTexture starts returning the texture.
				_listener.GlowRenderStage = GlowRenderStage.GlowRenderDisabled;
			}
		}

		/// <summary>
		/// Returns true only for a newly added object; collected objects have their animation
		/// stopped while they glow.
		/// </summary>
		public bool RegisterGlowObject( MapGeneralObject obj )
		{
			if( !_objectsToGlow.ContainsKey( obj ) )
			{
				_objectsToGlow[obj] = 0;

				MapObject mapObj = obj as MapObject;
				if( mapObj != null )
				{
					GameEntities.HOCollected hoc = mapObj as GameEntities.HOCollected;
					if( hoc != null )
						hoc.EnableAnimation( false );
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true only if the object was present; collected objects get their animation back.
		/// </summary>
		public bool UnregisterGlowObject( MapGeneralObject obj )
		{
			if( _objectsToGlow.ContainsKey( obj ) )
			{
				_objectsToGlow.Remove( obj );

				MapObject mapObj = obj as MapObject;
				if( mapObj != null )
				{
					GameEntities.HOCollected hoc = mapObj as GameEntities.HOCollected;
					if( hoc != null )
						hoc.EnableAnimation( true );
				}

				return true;
			}

			return false;
		}

		public bool UnregisterGlowAll()
		{
			// Captures whether anything was registered before clearing, so the caller knows
			// whether to reactivate.
			bool ret = HasObjectsToGlow;

			foreach( MapGeneralObject obj in _objectsToGlow.Keys )
			{
				if( obj != null )
				{
					GameEntities.HOCollected hoc = obj as GameEntities.HOCollected;
					if( hoc != null )
						hoc.EnableAnimation( true );
				}
			}

			_objectsToGlow.Clear();

			return ret;
		}

		public bool HasObjectsToGlow
		{
			get{ return _objectsToGlow.Count > 0;}
		}

		public Rect Rect
		{
			get { return _rect; }
		}

		protected void CalculateTextCoords()
		{
			// With no objects the rectangle stays all zero.
			_rect = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );

			if( _objectsToGlow != null && _objectsToGlow.Count > 0 )
			{
				// Bounds start inverted so the first projected point sets both ends. If no corner
				// projects, Minimum stays at float.MaxValue and Maximum at float.MinValue.
				_rect.Maximum = new Vec2( float.MinValue, float.MinValue );
				_rect.Minimum = new Vec2( float.MaxValue, float.MaxValue );

				Vec2 point;

				Vec3[] corners = new Vec3[8];

				foreach( MapGeneralObject objGen in _objectsToGlow.Keys )
				{
					MapObject obj = objGen as MapObject;
					if( obj != null )
					{
						foreach( MapObjectAttachedObject attachObj in obj.AttachedObjects )
						{
							Bounds box = attachObj.GetBox();
							Vec3 pos; Quat rot; Vec3 scl;
							attachObj.GetGlobalTransform( out pos, out rot, out scl );
							// Box corners are in the attached object's local space; they are
							// rotated and then offset by its global position. Scale is not
							// applied.
							attachObj.GetBox().ToPoints( ref corners );

							//transform corners to world space
							for( int i = 0; i < corners.Length; i++ )
							{
								corners[i] = rot * corners[i];
								corners[i] += pos;
							}

							// Only corners that the default camera projects successfully widen the
							// rectangle.
							for( int i = 0; i < corners.Length; i++ )
							{
								//calculate point position
								if( RendererWorld.Instance.DefaultCamera.ProjectToScreenCoordinates( corners[i], out point ) )
								{
									if( _rect.Maximum.X < point.X )
										_rect.Maximum = new Vec2( point.X, _rect.Maximum.Y );
									if( _rect.Maximum.Y < point.Y )
										_rect.Maximum = new Vec2( _rect.Maximum.X, point.Y );
									if( _rect.Minimum.X > point.X )
										_rect.Minimum = new Vec2( point.X, _rect.Minimum.Y );
									if( _rect.Minimum.Y > point.Y )
										_rect.Minimum = new Vec2( _rect.Minimum.X, point.Y );
								}
							}
						}

						// The map bounds are projected without transformation and extend the same
						// rectangle.
						obj.MapBounds.ToPoints( ref corners );
						for( int i = 0; i < corners.Length; i++ )
						{
							if( RendererWorld.Instance.DefaultCamera.ProjectToScreenCoordinates( corners[i], out point ) )
							{
								if( _rect.Maximum.X < point.X )
									_rect.Maximum = new Vec2( point.X, _rect.Maximum.Y );
								if( _rect.Maximum.Y < point.Y )
									_rect.Maximum = new Vec2( _rect.Maximum.X, point.Y );
								if( _rect.Minimum.X > point.X )
									_rect.Minimum = new Vec2( point.X, _rect.Minimum.Y );
								if( _rect.Minimum.Y > point.Y )
									_rect.Minimum = new Vec2( _rect.Minimum.X, point.Y );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// With no objects the phase and GlowValue keep their last values.
		/// </summary>
		public void OnTick( float delta )
		{
			if( _objectsToGlow.Count > 0 )
			{
				// The phase moves at 1.5 units per time unit and bounces at the ends. Rising from
				// 1.2 with delta 0.4 gives 1.2 + 0.6 = 1.8, which clamps to 1.5 and turns
				// downward.
				delta *= 1.5f;
				if( _glowCoeffDirection )
				{
					_glowCoeff += delta;
					if( _glowCoeff > 1.5f )
					{
						_glowCoeff = 1.5f;
						_glowCoeffDirection = false;
					}
				}
				else
				{
					_glowCoeff -= delta;
					if( _glowCoeff < 0 )
					{
						_glowCoeff = 0;
						_glowCoeffDirection = true;
					}
				}

				// Sine of a phase in 0..1.5 keeps GlowValue between 0 and about 0.997.
				_glowValue = (float)Math.Sin( _glowCoeff );
			}
		}

		public float GlowValue { get { return _glowValue; } }

		/// <summary>
		/// Cycle of one pass: Activated by ActivateGlowRender, Done after the viewport renders,
		/// Disabled by DeactivateGlowRender.
		/// </summary>
		internal enum GlowRenderStage
		{
			GlowRenderDisabled,
			GlowRenderActivated,
			GlowRenderDone,
		}

		internal class GlowTargetListener : Engine.Renderer.RenderTargetListener
		{
			/// <summary>
			/// DrawEffects value saved before the glow pass and put back after it.
			/// </summary>
			bool _oldDrawEffectState = false;

			GlowRenderStage _renderStage = GlowRenderStage.GlowRenderDisabled;
			internal GlowRenderStage GlowRenderStage
			{
				get { return _renderStage; }
				set { _renderStage = value; }
			}

			/// <summary>
			/// Objects this listener hid for the current pass, so exactly those are shown again
			/// afterwards.
			/// </summary>
			List<MapGeneralObject> _hidedMapObjects = new List<MapGeneralObject>();

			GlowTextureManager _manager;

			internal GlowTargetListener( GlowTextureManager manager )
			{
				_manager = manager;
			}

			protected override void OnPreRenderTargetUpdate( RenderTargetEvent evt )
			{
				base.OnPreRenderTargetUpdate( evt );
				if( _manager == null )
					return;

				// Effects are turned off before each glow render and restored in
				// OnPostViewportUpdate.
				_oldDrawEffectState = SceneManager.Instance.DrawEffects;
				SceneManager.Instance.DrawEffects = false;

				//hide mapobject when rendering glow map,
				//because glow brends when appear like a background
				if( _manager.ObjectsToGlow.Count > 0 )
				{
					// Water planes are hidden through SetVisibility and other map objects through
					// Visible. Objects already invisible are skipped so they are not made visible
					// afterwards.
					_hidedMapObjects.Clear();

					if( Map.Instance.Children != null )
					{
						foreach( Entity ent in Map.Instance.Children )
						{
							MapGeneralObject obj = ent as MapGeneralObject;
							if( obj != null && !_manager.ObjectsToGlow.ContainsKey( obj ) )
							{
								MapObject mobj = ent as MapObject;
								GameEntities.WaterPlane plane = ent as GameEntities.WaterPlane;
								if( plane != null && plane.Visible )
								{
									plane.SetVisibility( false );
									_hidedMapObjects.Add( obj );
								}
								else if( mobj != null && mobj.Visible )
								{
									mobj.Visible = false;
									_hidedMapObjects.Add( obj );
								}
							}
						}
					}
				}
			}

			protected override void OnPostViewportUpdate( RenderTargetViewportEvent evt )
			{
				base.OnPostViewportUpdate( evt );
				if( _manager == null )
					return;

				// Restores effects and visibility in the same way each object was hidden, then
				// empties the list for the next pass.
				SceneManager.Instance.DrawEffects = _oldDrawEffectState;

				foreach( MapGeneralObject obj in _hidedMapObjects )
				{
					GameEntities.WaterPlane plane = obj as GameEntities.WaterPlane;
					MapObject mobj = obj as MapObject;
					if( plane != null )
					{
						plane.SetVisibility( true );
					}
					else if( mobj != null )
					{
						mobj.Visible = true;
					}
				}
				_hidedMapObjects.Clear();

				// A pass counts as done only if it was activated, so a render in any other stage
				// leaves the stage unchanged.
				if( _renderStage == GlowRenderStage.GlowRenderActivated )
					_renderStage = GlowRenderStage.GlowRenderDone;
			}
		}
	}
}
