// Stand-in for the engine's 3D renderer: there is none. The default camera keeps its transform
// and turns screen points into rays and back with plain perspective maths; the scene manager
// finds the map objects a ray meets by their bounds; scene managers,
// viewports, render targets, compositors, meshes, particles and billboards keep the values set
// on them and draw nothing.
using System;
using System.Collections.Generic;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Utils;

namespace Engine.Renderer
{
	public enum RenderQueueGroups
	{
		Background,
		Queue1,
		Queue2,
		Queue3,
		Queue4,
		Queue5,
		Queue6,
		Queue7,
		Queue8,
		Main,
		TransparentAlphaBlend,
		TransparentAlphaBlend2,
		Group80,
		HighForParticles,
		Gui,
		Overlay,
	}

	public class Camera
	{
		Vec3 position;
		Vec3 direction = new Vec3( 1, 0, 0 );
		Vec3 fixedUp = new Vec3( 0, 0, 1 );
		Degree fov = new Degree( 60 );
		float aspectRatio = 4.0f / 3.0f;
		float nearClipDistance = 0.1f;
		float farClipDistance = 1000;
		DebugGeometry debugGeometry = new DebugGeometry();

		public Vec3 Position
		{
			get { return position; }
			set { position = value; }
		}

		public Vec3 Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		public Vec3 FixedUp
		{
			get { return fixedUp; }
			set { fixedUp = value; }
		}

		/// <summary>Vertical field of view.</summary>
		public Degree Fov
		{
			get { return fov; }
			set { fov = value; }
		}

		public float AspectRatio
		{
			get { return aspectRatio; }
			set { aspectRatio = value; }
		}

		public float NearClipDistance
		{
			get { return nearClipDistance; }
			set { nearClipDistance = value; }
		}

		public float FarClipDistance
		{
			get { return farClipDistance; }
			set { farClipDistance = value; }
		}

		public DebugGeometry DebugGeometry
		{
			get { return debugGeometry; }
		}

		void GetAxes( out Vec3 forward, out Vec3 right, out Vec3 up, out float tanY )
		{
			forward = direction.GetNormalize();
			right = Vec3.Cross( forward, fixedUp ).GetNormalize();
			up = Vec3.Cross( right, forward );
			tanY = (float)Math.Tan( (float)fov * Math.PI / 360.0 );
		}

		static float Dot( Vec3 a, Vec3 b )
		{
			return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
		}

		/// <summary>The ray from the camera through a screen point (0..1); its direction is as long as the far clip distance.</summary>
		public Ray GetCameraToViewportRay( Vec2 screenPosition )
		{
			Vec3 forward, right, up;
			float tanY;
			GetAxes( out forward, out right, out up, out tanY );
			float x = ( screenPosition.X * 2 - 1 ) * tanY * aspectRatio;
			float y = ( 1 - screenPosition.Y * 2 ) * tanY;
			Vec3 dir = ( forward + right * x + up * y ).GetNormalize();
			return new Ray( position, dir * farClipDistance );
		}

		/// <summary>The screen point (0..1) of a point in front of the camera; false when it is behind.</summary>
		public bool ProjectToScreenCoordinates( Vec3 point, out Vec2 screenPosition )
		{
			Vec3 forward, right, up;
			float tanY;
			GetAxes( out forward, out right, out up, out tanY );
			Vec3 v = point - position;
			float z = Dot( v, forward );
			if( z <= nearClipDistance || tanY == 0 )
			{
				screenPosition = new Vec2( 0, 0 );
				return false;
			}
			float x = Dot( v, right ) / ( z * tanY * aspectRatio );
			float y = Dot( v, up ) / ( z * tanY );
			screenPosition = new Vec2( ( x + 1 ) * 0.5f, ( 1 - y ) * 0.5f );
			return true;
		}

		public void Dispose()
		{
		}
	}

	public class CompositorInstance
	{
		bool enabled;

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}
	}

	public class Viewport
	{
		Camera camera;
		Dictionary<string, CompositorInstance> compositors = new Dictionary<string, CompositorInstance>();
		ColorValue backgroundColor;
		bool clearEveryFrame = true;
		internal Vec2i sizeInPixels = new Vec2i( 1024, 768 );

		internal Viewport( Camera camera )
		{
			this.camera = camera;
		}

		public Camera Camera
		{
			get { return camera; }
		}

		/// <summary>The viewport's rectangle in pixels.</summary>
		public Rect DimensionsInPixels
		{
			get { return new Rect( 0, 0, sizeInPixels.X, sizeInPixels.Y ); }
		}

		public ColorValue BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value; }
		}

		public void SetClearEveryFrame( bool clear )
		{
			clearEveryFrame = clear;
		}

		public CompositorInstance GetCompositorInstance( string name )
		{
			CompositorInstance instance;
			compositors.TryGetValue( name, out instance );
			return instance;
		}

		public CompositorInstance AddCompositor( string name )
		{
			CompositorInstance instance = GetCompositorInstance( name );
			if( instance == null )
			{
				instance = new CompositorInstance();
				compositors[ name ] = instance;
			}
			return instance;
		}

		public void RemoveCompositor( string name )
		{
			compositors.Remove( name );
		}

		public void Dispose()
		{
			compositors.Clear();
		}
	}

	public class RenderTargetEvent
	{
	}

	public class RenderTargetViewportEvent
	{
	}

	/// <summary>Told about the updates of a render target; nothing is rendered here, so it is never called.</summary>
	public class RenderTargetListener
	{
		protected virtual void OnPreRenderTargetUpdate( RenderTargetEvent evt )
		{
		}

		protected virtual void OnPostViewportUpdate( RenderTargetViewportEvent evt )
		{
		}

		public void Dispose()
		{
		}
	}

	public class RenderTexture
	{
		bool autoUpdate = true;
		List<Viewport> viewports = new List<Viewport>();
		List<RenderTargetListener> listeners = new List<RenderTargetListener>();

		public bool AutoUpdate
		{
			get { return autoUpdate; }
			set { autoUpdate = value; }
		}

		public Viewport AddViewport( Camera camera )
		{
			Viewport viewport = new Viewport( camera );
			viewports.Add( viewport );
			return viewport;
		}

		public void AddListener( RenderTargetListener listener )
		{
			listeners.Add( listener );
		}

		public void RemoveListener( RenderTargetListener listener )
		{
			listeners.Remove( listener );
		}
	}

	public class SceneNode
	{
		object userData;
		Bounds worldBounds;

		/// <summary>The object the node shows (a map object).</summary>
		public object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// worldBounds is never assigned in this stub, so every node gives the default Bounds here,
		/// whereas the engine's scene nodes report the box of what they show.
		/// </summary>
		public Bounds GetWorldBounds()
		{
			return worldBounds;
		}
	}

	public class SceneManager
	{
		public delegate bool GetSceneNodesDelegate( SceneNode node, float scale );

		static SceneManager instance = new SceneManager();
		bool drawEffects = true;

		public static SceneManager Instance
		{
			get { return instance; }
		}

		public bool DrawEffects
		{
			get { return drawEffects; }
			set { drawEffects = value; }
		}

		public Camera CreateCamera( string name )
		{
			return new Camera();
		}

		/// <summary>The scene nodes the ray meets: there is no 3D scene, so none.</summary>
		/// <summary>The nodes of the visible map objects that the ray meets, nearest first, until the callback returns false.</summary>
		public void GetSceneNodes( Ray ray, GetSceneNodesDelegate callback )
		{
			if( Map.Instance == null )
				return;
			Map.Instance.GetObjects( ray, delegate( MapObject obj, float scale )
			{
				if( !obj.Visible )
					return true;
				SceneNode node = new SceneNode();
				node.UserData = obj;
				return callback( node, scale );
			} );
		}
	}

	public class RendererWorld
	{
		static RendererWorld instance = new RendererWorld();
		Camera defaultCamera = new Camera();
		Viewport defaultViewport;

		RendererWorld()
		{
			defaultViewport = new Viewport( defaultCamera );
		}

		public static RendererWorld Instance
		{
			get { return instance; }
		}

		public Camera DefaultCamera
		{
			get { return defaultCamera; }
		}

		public Viewport DefaultViewport
		{
			get { return defaultViewport; }
		}
	}

	public enum RenderSystemEvents
	{
		DeviceLost,
		DeviceRestored,
	}

	public class RenderSystem
	{
		public delegate void RenderSystemEventDelegate( RenderSystemEvents name );

		static RenderSystem instance = new RenderSystem();

		public static RenderSystem Instance
		{
			get { return instance; }
		}

		/// <summary>Never raised: there is no device to lose.</summary>
		public event RenderSystemEventDelegate RenderSystemEvent;

		/// <summary>
		/// Fixed at false in this stub, whereas the engine's render system reports whether its
		/// graphics device has actually been lost.
		/// </summary>
		public bool IsDeviceLost()
		{
			return false;
		}

		/// <summary>
		/// This check and the two GPU checks below are fixed at false in this stub, whatever
		/// graphics card is present, whereas the engine's render system answers from the card it
		/// runs on.
		/// </summary>
		public bool HasShaderModel2()
		{
			return false;
		}

		public bool GPUIsGeForce()
		{
			return false;
		}

		public bool GPUIsRadeon()
		{
			return false;
		}
	}

	public static class DisplaySettings
	{
		/// <summary>The screen sizes offered: the usual modes and the desktop's own.</summary>
		public static IList<Vec2i> VideoModes
		{
			get
			{
				List<Vec2i> modes = new List<Vec2i>();
				modes.Add( new Vec2i( 800, 600 ) );
				modes.Add( new Vec2i( 1024, 768 ) );
				modes.Add( new Vec2i( 1280, 720 ) );
				modes.Add( new Vec2i( 1280, 800 ) );
				modes.Add( new Vec2i( 1280, 1024 ) );
				modes.Add( new Vec2i( 1366, 768 ) );
				modes.Add( new Vec2i( 1600, 900 ) );
				modes.Add( new Vec2i( 1920, 1080 ) );
				try
				{
					System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
					Vec2i desktop = new Vec2i( bounds.Width, bounds.Height );
					if( !modes.Contains( desktop ) && desktop.X > 0 && desktop.Y > 0 )
						modes.Add( desktop );
				}
				catch( Exception )
				{
				}
				return modes;
			}
		}
	}

	public class MeshObject
	{
		public class SubObject
		{
			string materialName;

			public string MaterialName
			{
				get { return materialName; }
				set { materialName = value; }
			}
		}

		public class AnimationState
		{
			string name;
			float length;
			float timePosition;
			bool enable;
			bool loop;

			public AnimationState( string name, float length )
			{
				this.name = name;
				this.length = length;
			}

			public string Name
			{
				get { return name; }
			}

			public float Length
			{
				get { return length; }
			}

			public float TimePosition
			{
				get { return timePosition; }
				set { timePosition = value; }
			}

			public bool Enable
			{
				get { return enable; }
				set { enable = value; }
			}

			public bool Loop
			{
				get { return loop; }
				set { loop = value; }
			}

			public void AddTime( float time )
			{
				timePosition += time;
				if( loop && length > 0 )
				{
					timePosition %= length;
					if( timePosition < 0 )
						timePosition += length;
				}
				else if( timePosition > length )
					timePosition = length;
			}

			public bool HasEnded()
			{
				return !loop && timePosition >= length;
			}
		}

		List<SubObject> subObjects = new List<SubObject>();
		List<AnimationState> animationStates = new List<AnimationState>();
		RenderQueueGroups renderQueueGroup = RenderQueueGroups.Main;

		public List<SubObject> SubObjects
		{
			get { return subObjects; }
		}

		public List<AnimationState> AnimationStates
		{
			get { return animationStates; }
		}

		public RenderQueueGroups RenderQueueGroup
		{
			get { return renderQueueGroup; }
			set { renderQueueGroup = value; }
		}
	}

	public class ParticleSystem
	{
		RenderQueueGroups renderQueueGroup = RenderQueueGroups.Main;

		public RenderQueueGroups RenderQueueGroup
		{
			get { return renderQueueGroup; }
			set { renderQueueGroup = value; }
		}
	}

	public class BillboardSet
	{
		RenderQueueGroups renderQueueGroup = RenderQueueGroups.Main;

		public RenderQueueGroups RenderQueueGroup
		{
			get { return renderQueueGroup; }
			set { renderQueueGroup = value; }
		}
	}
}
