// Stand-in for the engine's sound system: nothing is played. Channel groups keep the values
// set on them; sounds are never created (SoundCreate returns null, which the callers check).
using Engine.MathEx;

namespace Engine.SoundSystem
{
	public enum SoundMode
	{
		Mode3D,
		Loop,
		Stream,
	}

	public class Sound
	{
		/// <summary>Length in seconds.</summary>
		public float Length
		{
			get { return 0; }
		}
	}

	public class ChannelGroup
	{
		float volume = 1;
		float pitch = 1;
		bool pause;

		public float Volume
		{
			get { return volume; }
			set { volume = value; }
		}

		public float Pitch
		{
			get { return pitch; }
			set { pitch = value; }
		}

		public bool Pause
		{
			get { return pause; }
			set { pause = value; }
		}
	}

	public class SoundWorld
	{
		static SoundWorld instance = new SoundWorld();
		ChannelGroup masterChannelGroup = new ChannelGroup();

		public static SoundWorld Instance
		{
			get { return instance; }
		}

		public ChannelGroup MasterChannelGroup
		{
			get { return masterChannelGroup; }
		}

		public void SetListener( Vec3 position, Vec3 velocity, Vec3 forward, Vec3 up )
		{
		}

		public Sound SoundCreate( string fileName, SoundMode mode )
		{
			return null;
		}
	}
}
