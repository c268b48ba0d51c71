// Stand-in for the engine's sounds placed on the map: nothing is played; the object keeps the name
// of the sound file it would play (none when null or empty).
namespace Engine.MapSystem
{
	public class StaticSound : MapObject
	{
		string soundName = "";

		public StaticSound()
		{
		}

		public string SoundName
		{
			get { return soundName; }
			set { soundName = value ?? ""; }
		}
	}
}
