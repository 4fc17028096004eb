using UnityEngine;

/**
 * Decides which version of an object to create for the current platform:
 * the low poly model on iPhone, the full model everywhere else.
 */
public class MeshSwapExample : MonoBehaviour
{
	public GameObject highPolyObject;
	public GameObject lowPolyObject;

	/// <summary>
	/// Runs once on creation and spawns a separate copy at this position, unrotated and not
	/// parented to this object.
	/// </summary>
	private void Awake()
	{
		if (Platforms.platform == Platform.iPhone)
		{
			// For the iPhone platform, use the low poly object.
			Instantiate(lowPolyObject, transform.position, Quaternion.identity);
		}
		else
		{
			// For the other platforms use the full model.
			Instantiate(highPolyObject, transform.position, Quaternion.identity);
		}
	}
}
