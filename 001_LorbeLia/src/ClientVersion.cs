using System;
using UnityEngine;

/// <summary>
/// The game's version as the build names it. A version other than the one the progress last ran
/// with is stored and announced.
/// </summary>
public class ClientVersion : ServiceSingleton<ClientVersion>
{
	public static event Action<string> VersionChanged;

	public string Current { get; private set; }

	// The build's version is known from the awake on, so services that wake after this one (crash reports) are tagged with it.
	protected override void Initialize()
	{
		var build = Resources.Load("BuildVersion", typeof(TextAsset)) as TextAsset;
		Current = build ? build.text.Trim() : null;
	}

	protected override void InitializeService()
	{
		CreateVersion();
	}

	public void CreateVersion()
	{
		if (string.IsNullOrEmpty(Current))
		{
			return;
		}

		if (Singleton<GameProgress>.Instance.ClientVersion == Current)
		{
			return;
		}

		Singleton<GameProgress>.Instance.ClientVersion = Current;
		Singleton<GameProgress>.Instance.SetDirty();
		if (VersionChanged != null)
		{
			VersionChanged(Current);
		}
	}
}
