/*
 * Mirrors a text input into GameProgress's GoogleId. Start fills the field from the stored value,
 * using an empty string for null, and each change writes UIInput.current's text back, but only
 * when a GameProgress instance exists.
 */
using UnityEngine;

public class GoogleIdInput : MonoBehaviour 
{	
	[SerializeField] private UIInput input;

	public void OnChanged()
	{
		Log.Warn("Debug", "GameProgress.Instance.GoogleId="+UIInput.current.value, null);
				
		if (Singleton<GameProgress>.HasInstance())
		{			
			Singleton<GameProgress>.Instance.GoogleId  = UIInput.current.value;
		}
	}
	
	public void Start()
	{
		if (Singleton<GameProgress>.HasInstance())
		{
			Log.Warn("Debug", "GameProgress.Instance.GoogleId="+Singleton<GameProgress>.Instance.GoogleId, null);
			input.value = Singleton<GameProgress>.Instance.GoogleId ?? string.Empty ;
		}
	}
}
