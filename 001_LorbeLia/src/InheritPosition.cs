/*
 * Copies the world or local position of one transform onto another on every fixed update, so the
 * child follows the parent without being parented to it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InheritPosition : MonoBehaviour {
    [SerializeField]
    private Transform child;

    [SerializeField]
    private Transform parent;

    [SerializeField]
    private bool isGlobal;

    public Transform Parent {
        get { return parent; }
        set { parent = value; }
    }

    public Transform Child {
        get { return child; }
        set { child = value; }
    }

    /// <summary>
    /// Does nothing until both transforms are set; isGlobal chooses world position over local
    /// position.
    /// </summary>
    public void FixedUpdate() {
        if(Child != null && Parent != null) {
	        if(isGlobal)
	        {
		        Child.position = Parent.position;
	        }
	        else
	        {
		        Child.localPosition = Parent.localPosition;
	        }
        }
    }
}
