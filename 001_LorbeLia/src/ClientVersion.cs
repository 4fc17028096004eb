using System;
using System.Collections;

/// <summary>
/// The game's version as the build names it. A version other than the one the progress last ran
/// with is stored and announced.
/// </summary>
public class ClientVersion : ServiceSingleton<ClientVersion>
{
	public static event Action<string> VersionChanged;

	public string Current { get; private set; }

	protected override void InitializeService()
	{
		StartCoroutine(CreateVersionWhenBuildIsKnown());
	}

	private IEnumerator CreateVersionWhenBuildIsKnown()
	{
		while (BuildVersion.HasInstance() && !BuildVersion.Instance.Initialized)
		{
			yield return null;
		}
		CreateVersion();
	}

	public void CreateVersion()
	{
		string version = BuildVersion.HasInstance() ? BuildVersion.Instance.GameVersion : null;
		if (string.IsNullOrEmpty(version))
		{
			return;
		}

		Current = version.Trim();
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
