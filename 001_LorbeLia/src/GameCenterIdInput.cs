/*
 * Mirrors a text input into GameProgress's GameCenterId. Start fills the field from the stored
 * value, using an empty string for null, and each change writes UIInput.current's text back, but
 * only when a GameProgress instance exists.
 */
using UnityEngine;

public class GameCenterIdInput : MonoBehaviour 
{	
	[SerializeField] private UIInput input;

	public void OnGameCenterIdChanged()
	{
		Log.Warn("Debug", "GameProgress.Instance.GameCenterId="+UIInput.current.value, null);

				
		if (Singleton<GameProgress>.HasInstance())
		{			
			Singleton<GameProgress>.Instance.GameCenterId  = UIInput.current.value;
		}
	}
	
	public void Start()
	{
		if (Singleton<GameProgress>.HasInstance())
		{
			Log.Warn("Debug", "GameProgress.Instance.GameCenterId="+Singleton<GameProgress>.Instance.GameCenterId, null);
			input.value = Singleton<GameProgress>.Instance.GameCenterId ?? string.Empty ;
		}
	}
}
