using UnityEngine;

/// <summary>
/// Sits on the game camera; while debugging with it, clicks are not taken as play.
/// </summary>
public class DebugCamera : Singleton<DebugCamera>
{
	public bool IsDebug { get; set; }
}
