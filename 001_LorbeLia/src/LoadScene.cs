/*
 * On Start, loads the named scene, either replacing the current scene or added to it.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public string SceneName;
    public bool Additive;

    void Start()
    {
        // An empty or null SceneName loads nothing.
        if (!string.IsNullOrEmpty(SceneName))
        {
            if (Additive)
            {
                Application.LoadLevelAdditive(SceneName);
            }
            else
            {
                Application.LoadLevel(SceneName);
            }
        }
    }
}
