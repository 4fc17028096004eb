/*
 * Implements an in-game log console with immediate-mode GUI. Awake registers a callback that
 * stores every Unity log message, with a shortened preview, in a static list. OnGUI draws that
 * list as colour-coded toggles in a scroll view. It also draws a text field that echoes submitted
 * text back into the log, plus buttons to clear the list or move the panel's right edge by 100
 * pixels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One captured log message: Short holds the preview, IsShort says whether it was cut, and Open
/// whether the full text is shown.
/// </summary>
public class LogEntry
{
	public bool Open;
	public string Short;
	public bool IsShort;
	public string Condition;
	public string StackTrace;
	public LogType Type;
}

public class Console : MonoBehaviour
{
	private const int TextFieldHeight = 25;

	/// <summary>
	/// Static, so the entries and the panel width are shared by every Console instance.
	/// </summary>
	private static readonly List<LogEntry> LastTexts = new List<LogEntry>();
	private static float left = 512.0f;

	private Vector2 scrollPosition = Vector2.zero;
	private string message = string.Empty;

	public void Awake()
	{
		Application.RegisterLogCallback(LogCallback);
	}

	private void LogCallback(string condition, string stacktrace, LogType type)
	{
		var entry = new LogEntry
			{
				Condition = condition,
				StackTrace = stacktrace,
				Type = type
			};
		int newLine = condition.IndexOf('\n');
		// The preview stops at the first newline or at 100 characters, whichever comes first; a
		// newline at index 0 is not counted. For example, a 150-character message with a newline
		// at 40 gives a 40-character preview.
		int length = Mathf.Min(condition.Length, 100, newLine > 0 ? newLine : 100);
		entry.Short = condition.Substring(0, length);
		entry.IsShort = newLine > 0 || condition.Length > 100;
		LastTexts.Add(entry);
	}

	public void OnGUI()
	{
		Color oldColor = GUI.contentColor;

		// text area
		GUILayout.BeginArea(new Rect(0, 0, left, Screen.height - TextFieldHeight));
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);
		GUILayout.BeginVertical();
		for (int index = 0; index < LastTexts.Count; index++)
		{
			LogEntry entry = LastTexts[index];
			switch (entry.Type)
			{
				case LogType.Error:
				case LogType.Exception:
					GUI.contentColor = Color.red;
					break;
				case LogType.Assert:
				case LogType.Warning:
					GUI.contentColor = Color.yellow;
					break;
				case LogType.Log:
					GUI.contentColor = Color.white;
					break;
				default:
					GUI.contentColor = Color.white;
					break;
			}
			// Entries that were never shortened always show as open; a shortened entry shows its
			// preview until toggled, then its full text.
			entry.Open = GUILayout.Toggle(entry.Open || !entry.IsShort, entry.Open ? entry.Condition : entry.Short);
		}
		GUILayout.EndVertical();
		GUILayout.EndScrollView();
		GUILayout.EndArea();

		GUI.contentColor = oldColor;

		// text field
		GUILayout.BeginArea(new Rect(0, Screen.height - TextFieldHeight, left, TextFieldHeight));
		GUILayout.BeginHorizontal();
		message = GUILayout.TextField(message);
		if (GUILayout.Button("Submit", GUILayout.Width(100), GUILayout.Height(15)))
		{
			ParseMessage(message);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		// buttons
		GUILayout.BeginArea(new Rect(left, 0, 100, Screen.height));
		if (GUILayout.Button("Clear"))
		{
			LastTexts.Clear();
		}
		if (GUILayout.Button("<<"))
		{
			left -= 100;
		}
		if (GUILayout.Button(">>"))
		{
			left += 100;
		}
		GUILayout.EndArea();
	}

	private void ParseMessage(string message)
	{
		Debug.Log("> " + message);
		// Pushes the scroll offset far past the end so the view moves to the bottom, where the
		// echoed line appears.
		scrollPosition.y += float.MaxValue;
	}
}
