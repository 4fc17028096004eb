/*
 * Persists per-device options (vibration, music and sound volume, language) through the
 * protobuf-backed settings base, exposing them as properties whose setters write into Data and
 * call SetDirty so the base saves on a later Update. After the base loads, OnLoaded resets the
 * data when nothing was found, fills in a missing language and passes the chosen language to
 * Localization.
 */
using System;
using System.Linq;
using TrollsModel;

using UnityEngine;
using Object=UnityEngine.Object;

#pragma warning disable 414

public class LocalSettings : ProtobufSettings<LocalSettings, LocalSettingsData>
{				
	string cachedLanguage = String.Empty;
	
	/// <summary>
	/// Uses the system language name when it is one of the five listed languages, otherwise the
	/// first entry of Localization.knownLanguages; the result is cached in the field, so a later
	/// change of system language is not seen.
	/// </summary>
	string GetLanguage()
	{
		if (String.IsNullOrEmpty(cachedLanguage)) {
			if (	Application.systemLanguage == SystemLanguage.English ||
				Application.systemLanguage == SystemLanguage.German ||
				Application.systemLanguage == SystemLanguage.French ||
				Application.systemLanguage == SystemLanguage.Spanish ||
				Application.systemLanguage == SystemLanguage.Norwegian) {
				cachedLanguage = Enum.GetName(typeof(SystemLanguage), Application.systemLanguage);

			} else {
				cachedLanguage = Localization.knownLanguages[0];
			}
		}
		return cachedLanguage;
	}

	bool IsLanguageSupported(string systemLanguage)
	{		
		// A language counts as supported only if it is non-empty and appears in
		// Localization.knownLanguages; a null list makes every language unsupported.
		return !String.IsNullOrEmpty(systemLanguage) &&
			Localization.knownLanguages != null &&
			Localization.knownLanguages.Contains(systemLanguage);
	}

	protected override void OnLoaded (bool success)
	{
		if (!success) {
			Log.Warn("Settings", "Setting LocalSettings to default values.", GameObject);	
			Data.Reset();
		}

		if (String.IsNullOrEmpty(Data.Language))
			Data.Language = GetLanguage();
		
		// The base fires the loaded callbacks after OnLoaded returns, so listeners already see
		// this language.
		Localization.language = Data.Language;		
		base.OnLoaded (success);
	}

	public bool Vibration
	{
		get {
			return Data.Vibrate;
		}
		set {
			// Setting the current value returns early, so no save is queued.
			if (value == Data.Vibrate) {
				return;
			}

			Data.Vibrate = value;
			SetDirty();
		}
	}

	public float MusicVolume
	{
		get { return Data.MusicVolume; } 
		set { 
			// Avoid losing precision when saving in player prefs.
			if (Math.Abs(value - Data.MusicVolume) < 0.01f)
				return;
			
			// Changes smaller than 0.01 are ignored; for example, going from 0.500 to 0.505 keeps
			// 0.5 and queues no save.
			Data.MusicVolume = value;
			SetDirty();
		}
	}

	public float SoundVolume
	{
		get { return Data.SoundVolume; } 
		set {
			// Avoid losing precision when saving in player prefs.
			if (Math.Abs(value - Data.SoundVolume) < 0.01f)
				return;
			
			Data.SoundVolume = value;
			SetDirty();
		}
	}

	public string Language
	{
		get {
			// Lazy loading
			if (IsLanguageSupported(Data.Language) == false)
				Data.Language = GetLanguage();
			
			return Data.Language;			
		}
		set {
			if (Equals(value, Data.Language))
				return;
		
			Data.Language = value;
			SetDirty();
		}
	}
}
