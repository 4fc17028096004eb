/*
 * Generic singleton that loads a TData object from PlayerPrefs under key and, when isSavedInCloud
 * is set, from CloudService, then saves it back as a base64 protobuf string. Initialize subscribes
 * to cloud changes and loads once, and Loaded gates Save so nothing is written before loading.
 * Setters call SetDirty, and Update saves at most once per frame while the flag is set. A loaded
 * listener added after loading runs at once.
 */
using System;

using UnityEngine;

using Object=UnityEngine.Object;
using Random = UnityEngine.Random;

public class ProtobufSettings<T, TData> : Singleton<T>
	where T : class
	where TData : class, new()
{
	Action onSettingsLoaded;
	Action onSettingsSaved;
	
	[SerializeField]
	string key;

	[SerializeField]
	bool isSavedInCloud;

	bool dirty;

	public bool Loaded
	{
		get;
		private set;
	}

	[NonSerialized]
	public TData Data;

	public void ListenForSettingsLoaded(Action callback)
	{
		// Removing first keeps a callback from being registered twice; if loading already happened
		// it runs immediately and is not stored.
		onSettingsLoaded -= callback;

		if (Loaded) {
			callback.Invoke();
		} else {
			onSettingsLoaded += callback;
		}
	}


	public void FireSettingsLoaded()
	{
		if (onSettingsLoaded != null)
			onSettingsLoaded();
	}

	public void FireSettingsSaved()
	{
		if (onSettingsSaved != null)
			onSettingsSaved();
	}



	public void ListenForSettingsSaved(Action callback)
	{
		onSettingsSaved -= callback;
		onSettingsSaved += callback;
	}

	protected override void Initialize()
	{
		if (isSavedInCloud) {
			CloudService.DataChanged -= OnDataServiceChanged;
			CloudService.DataChanged += OnDataServiceChanged;
		}
		
		Load();
	}

	void OnDataServiceChanged()
	{
		// Reads the whole cloud copy again and hands it to MergeCurrentDataWith; a save is queued
		// only if the merge reports a change.
		string cloudString = LoadCloudString();
		TData cloudData = Protobufs.StringToData<TData>(cloudString);
		MergeData(cloudData);
	}

	public void SetDirty()
	{
		if (dirty)
			return;
		dirty = true;		
	}

	protected void Update()
	{								
		IfDirtySave();
	}


	void IfDirtySave()
	{
		if (!dirty)
			return;		
		dirty = false;		
		Save();
	}

	void MergeData(TData cloudData)
	{
		// What the cloud copy changed is saved.
		bool changed = MergeCurrentDataWith(cloudData);
		if (changed)
			SetDirty();
	}

	protected virtual void OnLoaded(bool success)
	{
		
	}

	void Load()
	{
		if (Loaded)
			return;
		
		// Loaded is set before DoLoad runs, so any second call returns at once.
		Loaded = true;		
		DoLoad();
	}

	void Save()
	{
		if (!Loaded)
			return;
		DoSave ();
	}

	void DoLoad()
	{
		bool success = true;
		string localData = LoadLocalString();
		string cloudData = LoadCloudString();
	
		Data = new TData();

		// When both stores hold data, the cloud copy becomes Data and the local copy goes to the
		// merge hook; the base hook returns false, so without an override the local copy is
		// dropped.
		if (!String.IsNullOrEmpty(localData) && !String.IsNullOrEmpty(cloudData)) {

			Data = Protobufs.StringToData<TData>(cloudData);
			TData cloudTData = Protobufs.StringToData<TData>(localData);
			MergeData(cloudTData);

		} else if (!String.IsNullOrEmpty(cloudData)) {
			Data = Protobufs.StringToData<TData>(cloudData);
		
		} else if (!String.IsNullOrEmpty(localData)) {
			Data = Protobufs.StringToData<TData>(localData);
		
		} else {// Nothing to load.
			// success is false only when both strings are empty; OnLoaded then decides on
			// defaults.
			success = false;
		}

		OnLoaded(success);

		FireSettingsLoaded();
	}

	protected virtual bool MergeCurrentDataWith(TData localData){
		return false;
	}


	void DoSave()
	{		
		if (Data != null) {
			string dataString = Protobufs.ToBase64String(Data);
			// An empty encoding is logged as a failed save and the saved event is not fired.
			if (!String.IsNullOrEmpty(dataString)) {
				SaveString (dataString);	
				FireSettingsSaved();
			} else
				Log.Error("Storage", ErrorCode.Save, "Saving '" + key + "'... failed.", GameObject);
		}
	}

	// Local storage
	string LoadLocalString()
	{
		return PlayerPrefs.GetString(key);	
	}

	// Cloud Storage
	string LoadCloudString()
	{
		if (isSavedInCloud) {
			return Singleton<CloudService>.Instance.GetString(key, string.Empty);	
		}
		return string.Empty;
	}
	
	void SaveString(string encodedString)
	{
		// Local storage
		PlayerPrefs.SetString(key, encodedString);
		// Saving writes only to PlayerPrefs; the cloud copy is not written here.
		PlayerPrefs.Save();
	}
}
