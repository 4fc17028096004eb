/*
 * Base for map tutorial services, with helpers for subclasses: one plays a dialogue as a
 * coroutine, and one switches the message state machine on and shows a numbered tutorial message.
 */
using UnityEngine;

public abstract class MapTutorialButton<T> : ServiceSingleton<T> where T : class
{
  [SerializeField]
  private StageDesc stageDesc = default;

  protected Coroutine ShowDialogue(DialogueDesc dialogueDesc)
  {
    return StartCoroutine(Singleton<DialoguePanel>.Instance.Play(dialogueDesc));
  }

  protected void ShowMessage(int messageIndex, MessagePosition messagePosition = MessagePosition.Bottom)
  {
    Singleton<MainGUIFSM>.Instance.MessageFSM.Go("On");
    // For messageIndex 3 the key is "MapTutorial.3.Text".
    string key = "MapTutorial." + messageIndex + ".Text";
    Singleton<MessagePanel>.Instance.Show(key, messagePosition);
  }
}
