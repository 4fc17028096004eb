// Stand-in for the analytics SDK behind Analytics: there is no such SDK here, so events go to the game's log.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Analytics events, each with name and value pairs; a timed event reports its duration when it
/// ends. They go to the game's log.
/// </summary>
public static class FlurryService
{
	private static readonly Dictionary<string, float> TimedEventStarts = new Dictionary<string, float>();

	public static void LogEvent(string eventName, params string[] parametersAndValues)
	{
		Debug.Log("Analytics: " + Describe(eventName, parametersAndValues));
	}

	public static void LogTimedEvent(string eventName, params string[] parametersAndValues)
	{
		TimedEventStarts[eventName] = Time.realtimeSinceStartup;
		Debug.Log("Analytics: " + "Start " + Describe(eventName, parametersAndValues));
	}

	public static void EndTimedEvent(string eventName, params string[] parametersAndValues)
	{
		float start;
		if (!TimedEventStarts.TryGetValue(eventName, out start))
		{
			Log.Warn("Analytics", "Timed event " + eventName + " was not started.");
			return;
		}
		TimedEventStarts.Remove(eventName);
		Debug.Log("Analytics: " + "End " + Describe(eventName, parametersAndValues) + " after " + (Time.realtimeSinceStartup - start) + " s");
	}

	private static string Describe(string eventName, string[] parametersAndValues)
	{
		var text = new StringBuilder(eventName);
		for (int i = 0; i + 1 < parametersAndValues.Length; i += 2)
		{
			text.Append(' ').Append(parametersAndValues[i]).Append('=').Append(parametersAndValues[i + 1]);
		}
		return text.ToString();
	}
}
