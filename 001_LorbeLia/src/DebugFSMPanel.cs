/*
 * Holds references to state and flag objects and their labels, with no behavior of its own.
 */
using UnityEngine;

public class DebugFSMPanel : MonoBehaviour
{
    public GameObject state;
    public UILabel stateLabel;
    public GameObject flag;
    public UILabel flagLabel;
}
