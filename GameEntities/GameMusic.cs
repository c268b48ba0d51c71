using System;
using Engine.SoundSystem;

namespace GameCommon
{
	/// <summary>
	/// The game's music: the channel group the music plays in, whose volume and pause the game's
	/// windows change (the options, the pause window, the fade at the end of a level).
	/// </summary>
	public static class GameMusic
	{
		static ChannelGroup musicChannelGroup;

		public static ChannelGroup MusicChannelGroup
		{
			get
			{
				if( musicChannelGroup == null )
					musicChannelGroup = new ChannelGroup();
				return musicChannelGroup;
			}
		}
	}
}
