using UnityEngine;

/// <summary>
/// A component that places the items under it; Stretch sizes an object to the area the layout
/// takes.
/// </summary>
public abstract class UILayout : BehaviourExt
{
	/// <summary>
	/// The size of the area the items take.
	/// </summary>
	public abstract Vector2 Size { get; }

	/// <summary>
	/// Where the first item goes.
	/// </summary>
	public abstract Vector3 CalculateStartingPosition();

	public abstract void Reposition();
}
