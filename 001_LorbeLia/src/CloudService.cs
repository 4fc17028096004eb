// Stand-in for the cloud copy of the save: this machine has no cloud storage, so it holds nothing and raises nothing.
using System;

/// <summary>
/// The cloud copy of the settings. There is no cloud storage on this machine: it holds nothing
/// and never reports a change.
/// </summary>
public class CloudService : Singleton<CloudService>
{
	public static event Action DataChanged;

	public string GetString(string key, string defaultValue)
	{
		return defaultValue;
	}
}
