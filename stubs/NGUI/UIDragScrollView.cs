// Stand-in for the UI library: lets a drag on this object move a scroll view; there is no dragging here.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
