using System;

/// <summary>
/// The cloud copy of the settings, kept in the platform's cloud storage; DataChanged tells that it
/// changed there.
/// </summary>
public class CloudService : Singleton<CloudService>
{
	public static event Action DataChanged;

	public string GetString(string key, string defaultValue)
	{
		return CloudStorage.GetString(key) ?? defaultValue;
	}

	protected override void Initialize()
	{
		CloudStorage.DataChanged += OnDataChanged;
	}

	protected override void Shutdown()
	{
		CloudStorage.DataChanged -= OnDataChanged;
	}

	void OnDataChanged()
	{
		if (DataChanged != null)
			DataChanged();
	}
}
