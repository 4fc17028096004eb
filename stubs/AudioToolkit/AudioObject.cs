// Stand-in for the Audio Toolkit's AudioObject: one playing instance of an AudioItem, holding its volume and pause state.
public class AudioObject
{
	private bool paused;

	public AudioObject(AudioItem item)
	{
		Item = item;
		volume = 1f;
	}

	public AudioItem Item { get; private set; }

	public float volume { get; set; }

	public void Pause()
	{
		paused = true;
	}

	public void Unpause()
	{
		paused = false;
	}

	/// <summary>There is no fade here, so the argument changes nothing.</summary>
	public bool IsPaused(bool returnTrueIfStillFadingOut)
	{
		return paused;
	}
}
