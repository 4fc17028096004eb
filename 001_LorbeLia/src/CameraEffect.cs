using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the main camera: pans between the play, spawn and goal areas of the stage, focuses on a
/// point and shakes. DoneMoving fires with the target once a pan has arrived.
/// </summary>
public class CameraEffect : PausableSingleton<CameraEffect>
{
	[SerializeField]
	private Vector2 playArea = Vector2.zero;

	[SerializeField]
	private Vector2 spawnArea = new Vector2(5f, 0f);

	[SerializeField]
	private Vector2 goalArea = new Vector2(-5f, 0f);

	[SerializeField]
	private float shakeDuration = 0.5f;

	[SerializeField]
	private float shakeAmount = 0.1f;

	private Coroutine pan;

	public event Action<Vector3> DoneMoving;

	public bool IsShowPlayArea { get; private set; }

	public bool IsShowSpawnArea { get; private set; }

	public bool IsShowGoalArea { get; private set; }

	public void ShowPlayArea(float time)
	{
		PanTo(playArea, time);
		IsShowPlayArea = true;
	}

	public void ShowSpawnArea(float time)
	{
		PanTo(spawnArea, time);
		IsShowSpawnArea = true;
	}

	public void ShowGoalArea(float time)
	{
		PanTo(goalArea, time);
		IsShowGoalArea = true;
	}

	/// <summary>
	/// Moves the camera to the x and y of position, keeping its depth.
	/// </summary>
	public void PanTo(Vector3 position, float time)
	{
		IsShowPlayArea = IsShowSpawnArea = IsShowGoalArea = false;
		if (pan != null)
		{
			StopCoroutine(pan);
		}
		pan = StartPausableCoroutine(Move(position, time));
	}

	public IEnumerator FocusOn(Vector2 position, float time, float duration)
	{
		PanTo(position, time);
		yield return pan;
		yield return WaitForSeconds(duration);
	}

	public void Shake(Action done)
	{
		StartPausableCoroutine(DoShake(done));
	}

	private IEnumerator Move(Vector3 position, float time)
	{
		Transform camera = Camera.main.transform;
		Vector3 from = camera.position;
		Vector3 to = new Vector3(position.x, position.y, from.z);
		for (float t = 0f; t < time; t += deltaTime)
		{
			camera.position = Vector3.Lerp(from, to, Mathf.SmoothStep(0f, 1f, t / time));
			yield return null;
		}
		camera.position = to;
		pan = null;
		if (DoneMoving != null)
		{
			DoneMoving(to);
		}
	}

	private IEnumerator DoShake(Action done)
	{
		Transform camera = Camera.main.transform;
		for (float t = 0f; t < shakeDuration; t += deltaTime)
		{
			Vector3 offset = UnityEngine.Random.insideUnitCircle * shakeAmount;
			camera.position += offset;
			yield return null;
			camera.position -= offset;
		}
		if (done != null)
		{
			done();
		}
	}
}
