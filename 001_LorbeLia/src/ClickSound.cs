/*
 * Plays the GUI click sound on click while enabled; the static Play method does the same from
 * anywhere and skips silently when no sound singleton exists.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour {

    public void OnClick() {
        if (enabled) {
            Play();
        }
    }

    public static void Play() {
        if (Singleton<Sound>.HasInstance()) {
            Singleton<Sound>.Instance.Play("sfx_gui_mouseclick");
        }
    }
}
