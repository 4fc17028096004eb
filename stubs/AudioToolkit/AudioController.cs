// Stand-in for the Audio Toolkit's AudioController: holds the music, playlist, sounds and volumes; plays nothing.
using System.Collections.Generic;

public static class AudioController
{
	private static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	private static string[] musicPlaylist = new string[0];
	private static AudioObject currentMusic;

	/// <summary>The sounds started and not stopped.</summary>
	public static readonly List<AudioObject> PlayingSounds = new List<AudioObject>();

	public static bool MusicEnabled = true;

	public static AudioObject Play(string audioId)
	{
		var audio = new AudioObject(GetAudioItem(audioId));
		PlayingSounds.Add(audio);
		return audio;
	}

	public static void Stop(string audioId)
	{
		PlayingSounds.RemoveAll(audio => audio.Item.Name == audioId);
	}

	public static bool IsMusicEnabled()
	{
		return MusicEnabled;
	}

	public static AudioObject GetCurrentMusic()
	{
		return currentMusic;
	}

	public static void SetMusicPlaylist(string[] playlist)
	{
		musicPlaylist = playlist != null ? (string[])playlist.Clone() : new string[0];
	}

	/// <summary>Starts the playlist's first track; returns null when the playlist is empty or music is off.</summary>
	public static AudioObject PlayMusicPlaylist()
	{
		if (!MusicEnabled || musicPlaylist.Length == 0) return null;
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
		categoryVolumes[name] = volume;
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
