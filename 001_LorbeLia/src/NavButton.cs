/*
 * Shows a badge content object only while the tag counter is above zero. The badge updates on
 * enable and on every counter set, and callers can also set the label text.
 */
using UnityEngine;

public class NavButton : MonoBehaviour
{
  [SerializeField]
  private GameObject content = default;

  [SerializeField]
  [RequiredField]
  private UILabel label = default;

  [SerializeField]
  private int tagCounter = default;

  public int TagCounter
  {
    get
    {
      return tagCounter;
    }
    set
    {
      tagCounter = value;
      UpdateLayout();
    }
  }

  public void OnEnable()
  {
    UpdateLayout();
  }

  private void UpdateLayout()
  {
    if (content != null)
    {
      // A counter of 0 or a negative value hides the badge.
      NGUITools.SetActive(content, tagCounter > 0);
    }
  }

  public void UpdateLabel(string text)
  {
    if (label != null)
    {
      label.text = text;
    }
  }
}
