// Stand-in for the UI library: the base of scripts that hold widgets (buttons, toggles, grids...).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
