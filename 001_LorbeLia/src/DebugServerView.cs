/*
 * Shows the ten most recent server requests as colour-coded labels. While enabled, it listens to
 * request and response events from RestTools, FacebookService and GameCenterService. Each request
 * inserts a new entry at the top, tagged with its source, and drops the oldest entry beyond ten.
 * Each response stamps the matching entries with a time and a result. UpdateLayout copies the
 * entries onto the labels created in Start, showing text only when the ServerLog debug setting is
 * on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugServerView : MonoBehaviour
{
	private enum StatusType
	{
		Wait,
		Ok,
		Fail
	};

	/// <summary>
	/// One tracked request; a ResponseTime left at its default value marks it as still waiting.
	/// </summary>
	private class Entry
	{
		public int Id;
		public string Path;
		public DateTime RequestTime;
		public DateTime ResponseTime;
		public bool Success;
		public string ServerName;

		/// <summary>
		/// While waiting this is the number of seconds since the request, otherwise the round-trip
		/// time.
		/// </summary>
		private double Time
		{
			get
			{
				return Status == StatusType.Wait
					? (DateTime.Now - RequestTime).TotalSeconds
					: (ResponseTime - RequestTime).TotalSeconds;
			}
		}

		private StatusType Status
		{
			get
			{
				return ResponseTime == default(DateTime)
					? StatusType.Wait
					: Success ? StatusType.Ok : StatusType.Fail;
			}
		}

		public override string ToString()
		{
			return string.Format("{0} {1:0.000} {2} {3}", Status, Time, ServerName, Path);
		}

		public Color Color
		{
			get
			{
				switch (Status)
				{
					case StatusType.Ok:
						return Color.green;

					case StatusType.Fail:
						return Color.red;

					case StatusType.Wait:
						// A request that has waited more than one second is shown in yellow.
						return Time > 1 ? Color.yellow : Color.white;

					default:
						return Color.white;
				}
			}
		}
	}

	private const int MaxEntryCount = 10;

	[SerializeField] private UIGrid grid;
	[SerializeField] private GameObject prefab;

	private readonly List<Entry> entries = new List<Entry>();
	private readonly UILabel[] labels = new UILabel[MaxEntryCount];

	private void Start()
	{
		if (grid == null)
		{
			grid = GetComponent<UIGrid>();
		}

		// Create labels
		for (int index = 0; index < MaxEntryCount; index++)
		{
			GameObject item = NGUITools.AddChild(gameObject, prefab);
			// Labels are named DebugLabel_00 to DebugLabel_09.
			item.name = string.Format("DebugLabel_{0:00}", index);
			labels[index] = item.GetComponentInChildren<UILabel>();
		}
		grid.Reposition();
	}

	public void OnEnable()
	{
		RestTools.ServerRequestEvent += OnGameServerRequest;
		RestTools.ServerResponseEvent += OnServerResponse;
		FacebookService.ServerRequestEvent += OnFacebookRequest;
		FacebookService.ServerResponseEvent += OnServerResponse;
		GameCenterService.ServerRequestEvent += OnGameCenterRequest;
		GameCenterService.ServerResponseEvent += OnServerResponse;
	}

	private void OnGameCenterRequest(int requestId, string path)
	{
		OnServerRequest(requestId, "GameCenter", path);
	}

	private void OnGameServerRequest(int requestId, string path)
	{
		OnServerRequest(requestId, "Game", path);
	}

	private void OnFacebookRequest(int requestId, string path)
	{
		OnServerRequest(requestId, "Facebook", path);
	}

	public void OnDisable()
	{
		// Removes the same handlers that OnEnable added, so the static events stop calling this
		// view while it is disabled.
		RestTools.ServerRequestEvent -= OnGameServerRequest;
		RestTools.ServerResponseEvent -= OnServerResponse;
		FacebookService.ServerRequestEvent -= OnFacebookRequest;
		FacebookService.ServerResponseEvent -= OnServerResponse;
		GameCenterService.ServerRequestEvent -= OnGameCenterRequest;
		GameCenterService.ServerResponseEvent -= OnServerResponse;
	}

	private void OnServerResponse(int requestId, bool success)
	{
		foreach (Entry entry in entries)
		{
			// Every entry with this id is updated, so duplicate ids all receive the same response.
			if (entry != null && entry.Id == requestId)
			{
				entry.ResponseTime = DateTime.Now;
				entry.Success = success;
			}
		}

		UpdateLayout();
	}

	private void OnServerRequest(int requestId, string serverName, string path)
	{
		entries.Insert(
			0,
			new Entry
			{
				Id = requestId,
				Path = path,
				RequestTime = DateTime.Now,
				ServerName = serverName
			});

		if (entries.Count > MaxEntryCount)
		{
			// The newest entry sits at index 0, so removing index MaxEntryCount drops the oldest
			// one.
			entries.RemoveAt(MaxEntryCount);
		}

		UpdateLayout();
	}

	private void UpdateLayout()
	{
		// Labels refresh only on a request or response event, so a waiting entry's elapsed time
		// does not tick between events. Labels beyond the entry count keep their old text.
		for (int index = 0; index < labels.Length && index < entries.Count; index++)
		{
			UILabel label = labels[index];
			Entry entry = entries[index];

			if (label == null || entry == null)
			{
				continue;
			}

			if (Singleton<DebugSettings>.Instance.ServerLog)
			{
				label.text = entry.ToString();
				label.color = entry.Color;
			}
			else
			{
				label.text = string.Empty;
			}
		}
	}
}
