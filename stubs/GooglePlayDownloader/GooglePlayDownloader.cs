// Stand-in for the Google Play OBB downloader plugin: an Android device whose expansion folder is the one OBB_PATH
// names (by default "obb" beside the save); the main expansion file is missing until FetchOBB fetches it there.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	private const string MainFileName = "main.obb";

	public static bool RunningOnAndroid()
	{
		return true;
	}

	public static string GetExpansionFilePath()
	{
		string folder = Environment.GetEnvironmentVariable("OBB_PATH");
		return string.IsNullOrEmpty(folder)
			? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "obb")
			: Path.GetFullPath(folder);
	}

	/// <summary>The main expansion file in that folder, or null when it is not there.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null) return null;
		string main = Path.Combine(expansionFilePath, MainFileName);
		return File.Exists(main) ? main : null;
	}

	/// <summary>Fetches the main expansion file into the expansion folder: a blank placeholder.</summary>
	public static void FetchOBB()
	{
		string folder = GetExpansionFilePath();
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, MainFileName), new byte[0]);
		Debug.Log("GooglePlayDownloader: fetched the main expansion file " + MainFileName);
	}
}
