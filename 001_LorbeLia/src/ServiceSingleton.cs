/*
 * Base for singleton services that delay their setup. Start first registers with ServiceSelector
 * if one is present and enabled, then blocks until IsReady is set through that selector's toggle.
 * It next waits for GameProgress to finish loading, calls InitializeService, and only then sets
 * Initialized. Without an enabled selector, the IsReady gate is skipped.
 */
using System;
using System.Collections;
using UnityEngine;

public class ServiceSingleton<T> : Singleton<T>, IService
	where T : class
{
	[NonSerialized]
	private bool isReady = false;

	[NonSerialized]
	private bool initialized = false;

	public bool IsReady
	{
		get
		{
			return isReady;
		}
		set
		{
			isReady = value;
		}
	}

	public bool Initialized
	{
		get
		{
			return initialized;
		}
		set
		{
			initialized = value;
		}
	}

	public IEnumerator Start()
	{
		if (ServiceSelector.HasInstance() && ServiceSelector.Instance.enabled)
		{
			ServiceSelector.Instance.AddService(this);
			while (!IsReady)
			{
				yield return null;
			}
		}

		while (!GameProgress.HasInstance() || !GameProgress.Instance.Loaded)
		{
			yield return null;
		}

		InitializeService();

		Initialized = true;
	}

	protected virtual void InitializeService()
	{
	}

	/// <summary>
	/// Explicit implementation that gives ServiceSelector the Unity object name as the toggle
	/// label.
	/// </summary>
	string IService.name
	{
		get
		{
			return base.name;
		}
	}
}
