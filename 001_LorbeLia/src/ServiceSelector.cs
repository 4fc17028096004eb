/*
 * Draws an on-screen list of registered services, with one toggle per service that sets its
 * IsReady flag by hand. Services add themselves through AddService. Drawing begins only after
 * Start has seen a SceneService instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServiceSelector : Singleton<ServiceSelector>
{
	private bool isStarted = false;
	private Vector2 scroll;
	private readonly List<IService> services = new List<IService>();

	public IEnumerator Start()
	{
		while (!SceneService.HasInstance())
		{
			yield return null;
		}

		isStarted = true;
	}

	public void OnGUI()
	{
		if (isStarted)
		{
			// A 200-pixel-wide, full-height column placed 400 pixels from the right edge of the
			// screen.
			GUILayout.BeginArea(new Rect(Screen.width - 400, 0, 200, Screen.height));
			// The scroll position is kept across OnGUI calls so the vertical scrollbar holds its
			// place.
			scroll = GUILayout.BeginScrollView(scroll, false, true);
			GUILayout.BeginVertical();
			foreach (IService service in services)
			{
				DrawService(service);
			}
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}

	private void DrawService(IService gameScene)
	{
		// The toggle result is written straight back. Ticking a service sets the IsReady flag that
		// ServiceSingleton.Start waits on.
		gameScene.IsReady = GUILayout.Toggle(gameScene.IsReady, gameScene.name);
	}

	public void AddService(IService serviceSingleton)
	{
		services.Add(serviceSingleton);
	}
}
