/*
 * Ties a text input to the game progress AmazonId value. Start fills the input from that value,
 * using empty text when it is null, and each change writes the input back; both steps run only
 * when the progress singleton exists.
 */
using UnityEngine;

public class AmazonIdInput : MonoBehaviour {

    [SerializeField] UIInput input;

    public void OnChanged() {
        Log.Warn("Debug", "GameProgress.Instance.AmazonId=" + UIInput.current.value);
        if (Singleton<GameProgress>.HasInstance()) {
            Singleton<GameProgress>.Instance.AmazonId = UIInput.current.value;
        }
    }

    public void Start() {

        

        if (Singleton<GameProgress>.HasInstance()) {
            Log.Warn("Debug", "GameProgress.Instance.AmazonId=" + Singleton<GameProgress>.Instance.AmazonId);
            input.value = Singleton<GameProgress>.Instance.AmazonId ?? string.Empty;
        }
    }
}
