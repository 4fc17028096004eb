/*
 * Draws a debug panel 200 pixels wide down the right edge of the screen. Start waits one frame at
 * a time until a SceneService exists, and only then does OnGUI begin drawing. Each entry in the
 * service's list shows as done, loading, or a button that starts loading it. Proceed sets
 * IsReadyToProceed, which this class never reads itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneSelector : Singleton<SceneSelector> {
    private bool isStarted;

    private Vector2 scroll;

    public bool IsReadyToProceed { get; set; }

    public IEnumerator Start() {
        while (!SceneService.HasInstance()) {
            yield return null;
        }

        isStarted = true;
    }

    public void OnGUI() {
        if (isStarted) {
            // The area starts at Screen.width - 200, so on a 1024-wide screen it covers x from 824
            // to 1024.
            GUILayout.BeginArea(new Rect(Screen.width - 200, 0, 200f, Screen.height));
            scroll = GUILayout.BeginScrollView(scroll, false, true);
            GUILayout.BeginVertical();
            if (GUILayout.Button("Proceed")) {
                IsReadyToProceed = true;
                return;
            }

            foreach (var gameScene in SceneService.Instance.Scenes) {
                DrawScene(gameScene);
            }

            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }

    private void DrawScene(GameScene gameScene) {
        if (gameScene.IsDone) {
            GUILayout.Label("DONE " + gameScene.Scene);
        } else if (gameScene.IsStarted) {
            GUILayout.Label("LOADING " + gameScene.Scene);
        } else if (GUILayout.Button("Load " + gameScene.Scene)) {
            // The load coroutine runs on this selector's MonoBehaviour, not on the service's.
            StartCoroutine(SceneService.Instance.LoadScene(gameScene));
        }
    }
}
