/*
 * Deactivates its object at start unless the game is running as a debug build.
 */
using UnityEngine;

public class OnlyAvailableInternally : MonoBehaviour
{
    public void Start()
    {
        gameObject.SetActive(Debug.isDebugBuild);
    }
}
