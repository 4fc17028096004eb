/*
 * Wraps Unity's cursor calls. ShowCursor applies the configured texture, and HideCursor passes a
 * null texture, with the hotspot at the top-left and the configured mode in both cases. Locking
 * state goes through Screen.lockCursor.
 */
using UnityEngine;

public class CursorService : Singleton<CursorService>
{
	[SerializeField] private uint cursorId;
	[SerializeField] private Texture2D texture;
	[SerializeField] private CursorMode mode;

	public Texture2D Texture
	{
		get { return texture; }
		set { texture = value; }
	}

	public CursorMode Mode
	{
		get { return mode; }
		set { this.mode = value; }
	}

	public bool IsLocked
	{
		get { return Screen.lockCursor; }
	}

	public void HideCursor()
	{
		Cursor.SetCursor(null, Vector2.zero, Mode);
	}

	public void ShowCursor()
	{
		Cursor.SetCursor(Texture, Vector2.zero, Mode);
	}

	public void LockCursor()
	{
		Screen.lockCursor = true;
	}

	public void UnlockCursor()
	{
		Screen.lockCursor = false;
	}
}
