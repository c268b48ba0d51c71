// Stand-in for the engine's language manager: no language files exist, so every text is shown
// as written (the key comes back unchanged, whatever its group).
namespace Engine
{
	public class LanguageManager
	{
		static LanguageManager instance = new LanguageManager();

		public static LanguageManager Instance
		{
			get { return instance; }
		}

		public string Translate( string group, string key )
		{
			return key;
		}
	}
}
