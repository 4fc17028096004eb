/*
 * Shows one message at a time in one of several screen-side slots. MessagePanel picks the content
 * whose Side matches the requested position. It hides the previous content when the slot changes
 * and remembers the shown slot, so Hide can turn it off later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MessageContent
{
  [SerializeField]
  private GameObject parent = default;
  [SerializeField]
  public UILocalize text = default;
  [SerializeField]
  public UILabel uiLabel = default;
  [SerializeField]
  private MessagePosition side = default;
  public MessagePosition Side
  {
    get
    {
      return side;
    }

    set
    {
      side = value;
    }
  }

  public GameObject Parent
  {
    get
    {
      return parent;
    }

    set
    {
      parent = value;
    }
  }

  public void Hide()
  {
    ActiveInStates.SetActive(Parent, false);
  }

  public void Show(string key)
  {
    // The key goes through the Get extension to produce the shown text before the slot's parent is
    // activated.
    uiLabel.text = key.Get();
    ActiveInStates.SetActive(Parent, true);
  }
}

public class MessagePanel : Singleton<MessagePanel>
{
  [SerializeField]
  private List<MessageContent> contents = default;

  private MessageContent currentContent = default;

  public void Show(string messageKey, MessagePosition messagePosition = MessagePosition.Bottom)
  {            
    // Find returns the first content with a matching side, or null when none matches.
    MessageContent entry = contents.Find((MessageContent _entry) =>
    {
      return _entry.Side == messagePosition;
    });
           
    // Showing again in the same slot skips the hide and just replaces the text.
    if (entry != currentContent)
    {
      Hide();
    }
    currentContent = entry;

    // When no slot matches, the previous message was already hidden above and currentContent is
    // now null, so nothing is shown.
    if (entry == null)
    {
      return;
    }
    entry.Show(messageKey);
  }

  public void Hide()
  {
    if (currentContent == null)
    {
      return;
    }

    currentContent.Hide();
    currentContent = null;
  }
}
