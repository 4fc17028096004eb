// Stand-in for the UI library: a font asset; labels that use it draw with its replacement when one is set.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
