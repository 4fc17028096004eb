// Stand-in for the UI library: the older stretch script; the game only looks it up.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
}
