// Stand-in for the platform's cloud storage of the save: the cloud copy is the file CLOUD_SAVE_PATH names, in the
// save file's format; a change of that file is reported once a frame.
using System;
using System.IO;
using UnityEngine;

public static class CloudStorage
{
	private static DateTime seen;

	public static event Action DataChanged;

	static CloudStorage()
	{
		Engine.FrameStarted += LookForChange;
	}

	private static string FilePath { get { return Environment.GetEnvironmentVariable("CLOUD_SAVE_PATH"); } }

	/// <summary>The value under the key in the cloud copy, or null when there is none.</summary>
	public static string GetString(string key)
	{
		if (string.IsNullOrEmpty(FilePath)) return null;
		seen = File.GetLastWriteTimeUtc(FilePath);
		return PlayerPrefs.ReadFile(FilePath).TryGetValue(key, out string value) ? value : null;
	}

	private static void LookForChange()
	{
		if (DataChanged == null || string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath)) return;
		DateTime written = File.GetLastWriteTimeUtc(FilePath);
		if (written == seen) return;
		seen = written;
		DataChanged();
	}
}
