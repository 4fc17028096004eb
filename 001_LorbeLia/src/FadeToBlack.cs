/*
 * Coroutines that fade a full-screen black overlay. HideGame fades it in over fadeDuration, then
 * forces a garbage collection and waits until unused assets are unloaded. ShowGame fades it out
 * and turns the overlay off. Callers yield on them to wait for the fade.
 */
using System;
using System.Collections;
using UnityEngine;

public class FadeToBlack : Singleton<FadeToBlack>
{
    [SerializeField]
    private float fadeDuration;

    [SerializeField]
    private GameObject blackScreen;
    [SerializeField]
    private UISprite blackScreenMeshRenderer;
    // Use this for initialization
    private void Start()
    {
        blackScreenMeshRenderer.color = Color.clear;
        blackScreen.SetActive(false);
    }

    public IEnumerator HideGame()
    {
        blackScreen.SetActive(true);
        blackScreenMeshRenderer.color = Color.clear;
        float startTime = Time.time;
        float endTime = startTime + fadeDuration;

        while (Time.time < endTime)
        {
            // With a duration of 0.5 s and 0.25 s gone, alpha is 0.5; a duration of 0 skips the
            // loop, so nothing is divided by zero.
            float alpha = (Time.time - startTime) / fadeDuration;
            blackScreenMeshRenderer.color = new Color(0, 0, 0, alpha);

            yield return null;
        }
        // The last frame of the loop ends below full alpha, so the colour is set exactly here.
        blackScreenMeshRenderer.color = Color.black;
        GC.Collect();
        var unload = Resources.UnloadUnusedAssets();

        while (!unload.isDone)
        {
            yield return null;
        }

        yield return null;
    }

    public IEnumerator ShowGame()
    {
        blackScreen.SetActive(true);
        blackScreenMeshRenderer.color = Color.black;
        float startTime = Time.time;
        float endTime = startTime + fadeDuration;

        while (Time.time < endTime)
        {          
            float alpha = 1 - (Time.time - startTime) / fadeDuration;
            blackScreenMeshRenderer.color = new Color(0, 0, 0, alpha);

            yield return null;
        }
        // As in HideGame, the end value is set after the loop, then the overlay is turned off.
        blackScreenMeshRenderer.color = Color.clear;
        blackScreen.SetActive(false);

        yield return null;
    }
}
