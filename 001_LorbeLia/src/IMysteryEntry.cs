using UnityEngine;

/// <summary>
/// An outcome of a mystery pickup: its kind, the effect it shows and what it does.
/// </summary>
public interface IMysteryEntry
{
	MysteryEntryType Type { get; set; }

	GameObject Effect { get; }

	void PerformAction(Pickable mystery, Stage stage);
}
