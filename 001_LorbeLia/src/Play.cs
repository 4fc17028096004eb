/*
 * On click, stops the current stage, waits one frame, then starts it again with Play(false).
 */
using System.Collections;
using UnityEngine;

public class Play : MonoBehaviour
{
	private void OnClick()
	{
		StartCoroutine(StopAndPlay());
	}

	private IEnumerator StopAndPlay()
	{
		PausableSingleton<Stage>.Instance.Stop();
		yield return null;
		PausableSingleton<Stage>.Instance.Play(false);
	}
}
