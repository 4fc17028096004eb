using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Service to handle Sounds of the Player.
/// </summary>
public class Sound : ServiceSingleton<Sound>
{
	/// <summary>
	///The fade out animation curve.
	///</summary>
	[SerializeField]
	private AnimationCurve fadeOut;

	/// <summary>
	/// The sound Categories used in game.
	/// </summary>
	private readonly List<string> categories = new List<string>
	{
		"Sfx",
		"GUI",
		"Ambience"
	};

	/// <summary>
	/// Gets or sets the Sound Volume setting.
	/// </summary>
	public float Volume
	{
		get
		{
			// Reads the stored value; the setter writes through LocalSettings and then pushes the
			// value to the audio categories.
			return LocalSettings.Instance.Data.SoundVolume;
		}

		set
		{
			LocalSettings.Instance.SoundVolume = value;
			UpdateSound();
		}
	}

	/// <summary>
	/// Initialize the Sound service.
	/// </summary>
	protected override void InitializeService()
	{
		// Volumes are applied only once settings have loaded, so the stored value is used instead
		// of a default.
		LocalSettings.Instance.ListenForSettingsLoaded(OnSettingsLoaded);
	}
		
	/// <summary>
	/// Listens to the event to load the settings from Local Database.
	/// </summary>
	private void OnSettingsLoaded()
	{
		UpdateSound();
	}		
	
	/// <summary>
	/// Updates the sound settings.
	/// </summary>
	private void UpdateSound()
	{
		float volume = LocalSettings.Instance.Data.SoundVolume;

		// All three categories get the same volume; a category left out of the list keeps whatever
		// volume it had.
		for(int i = 0; i < categories.Count; i++)
		{
			string category = categories[i];
			AudioController.SetCategoryVolume(category, volume);
	    }
	}
		
	/// <summary>
	/// Plays the specific AudioItem give.
	/// </summary>
	/// <param name="audioItemName">Audio item name.</param>
	public void Play(string audioItemName)
	{
		if(!string.IsNullOrEmpty(audioItemName))
		{
			AudioController.Play(audioItemName);	
		}
	}

	/// <summary>
	/// Fades out the audio item.
	/// </summary>
	/// <param name="audioItemName">Audio item name.</param>
	public void FadeOutAudioItem(string audioItemName)
	{
		if(!string.IsNullOrEmpty(audioItemName))
		{
			AudioItem item = AudioController.GetAudioItem(audioItemName);
			if(item != null)
			{
				StartCoroutine(AnimateAudioVolume(item, fadeOut));
			}
		}
	}

	/// <summary>
	/// Animates the audio volume animation.
	/// </summary>
	/// <returns>The audio item volume.</returns>
	/// <param name="item">Item.</param>
	/// <param name="curve">Curve.</param>
	private IEnumerator AnimateAudioVolume(AudioItem item, AnimationCurve curve)
	{
		float time = 0;

		// time is in seconds, so the curve is sampled over its 0–1 range in about one second. At
		// 60 fps that is roughly 60 samples, the last taken just before time passes 1.
		while(time <= 1)
		{
			item.Volume = curve.Evaluate(time);

			// Yields before advancing time, so the first frame uses curve(0). The item's volume is
			// left at the last sampled value when the loop ends.
			yield return null;

			time += Time.deltaTime;
		}

	}

	/// <summary>
	/// Stop the specific AudioItem give.
	/// </summary>
	/// <param name="audioItemName">Audio item name.</param>
	public void Stop(string audioItemName)
	{
		if(!string.IsNullOrEmpty(audioItemName))
		{
			AudioController.Stop(audioItemName);	
		}
	}
}
