// Stand-in for the Audio Toolkit's AudioItem: a named sound with its volume.
public class AudioItem
{
	public AudioItem(string name)
	{
		Name = name;
		Volume = 1f;
	}

	public string Name { get; private set; }

	public float Volume { get; set; }
}
