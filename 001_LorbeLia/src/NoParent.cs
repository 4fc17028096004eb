using UnityEngine;

/// <summary>
/// Place this behaviour on any object you want to remain visible, regardless of
/// changes to its parent's visibility.
/// </summary>
public class NoParent : MonoBehaviour
{
    [SerializeField] private Transform trans;

    public void Awake()
    {
        // Detaches the transform assigned in the inspector, or this object's own.
        if (trans == null)
        {
            trans = GetComponent<Transform>();
        }
        if (trans.parent != null)
        {
            trans.parent = null;
        }
    }
}
