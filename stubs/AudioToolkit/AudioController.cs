// Stand-in for the Audio Toolkit's AudioController: holds the music, playlist and items; plays nothing.
using System.Collections.Generic;

public static class AudioController
{
	private static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	private static string[] musicPlaylist = new string[0];
	private static AudioObject currentMusic;

	public static AudioObject Play(string audioId)
	{
		return new AudioObject(GetAudioItem(audioId));
	}

	public static void Stop(string audioId)
	{
	}

	public static bool IsMusicEnabled()
	{
		return true;
	}

	public static AudioObject GetCurrentMusic()
	{
		return currentMusic;
	}

	public static void SetMusicPlaylist(string[] playlist)
	{
		musicPlaylist = playlist != null ? (string[])playlist.Clone() : new string[0];
	}

	/// <summary>Starts the playlist's first track; returns null when the playlist is empty.</summary>
	public static AudioObject PlayMusicPlaylist()
	{
		if (musicPlaylist.Length == 0) return null;
		currentMusic = new AudioObject(GetAudioItem(musicPlaylist[0]));
		return currentMusic;
	}

	public static void StopMusic(float fadeOut)
	{
		currentMusic = null;
	}

	public static bool IsMusicPaused()
	{
		return currentMusic != null && currentMusic.IsPaused(true);
	}

	public static void PauseMusic(float fadeOut)
	{
		if (currentMusic != null) currentMusic.Pause();
	}

	public static void UnpauseMusic(float fadeIn)
	{
		if (currentMusic != null) currentMusic.Unpause();
	}

	public static void SetCategoryVolume(string name, float volume)
	{
	}

	/// <summary>The item of that name; with no audio asset loaded here, each name gets its own item on first use.</summary>
	public static AudioItem GetAudioItem(string audioId)
	{
		AudioItem item;
		if (!items.TryGetValue(audioId, out item))
		{
			item = new AudioItem(audioId);
			items.Add(audioId, item);
		}
		return item;
	}
}
