/*
 * Binds a text input to the saved player name. Start fills the input from GameProgress, using an
 * empty string for a null name. Each change writes the input's current value back and logs it at
 * warn level.
 */
using UnityEngine;

public class PlayerNameInput : MonoBehaviour
{
  [SerializeField]
  private UIInput input = default;

  public void OnPlayerNameChanged()
  {
    Log.Warn("Debug", "GameProgress.Instance.PlayerName=" + UIInput.current.value);

    if (Singleton<GameProgress>.HasInstance())
    {
      // UIInput.current is the input raising the change callback, which is not necessarily the
      // serialized input field.
      Singleton<GameProgress>.Instance.PlayerName = UIInput.current.value;
    }
  }

  public void Start()
  {
    if (Singleton<GameProgress>.HasInstance())
    {
      Log.Warn("Debug", "GameProgress.Instance.PlayerName=" + Singleton<GameProgress>.Instance.PlayerName);

      input.value = Singleton<GameProgress>.Instance.PlayerName ?? string.Empty;
    }
  }
}
