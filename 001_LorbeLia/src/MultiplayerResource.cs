/*
 * Lays out a row of resource bars evenly along a line and shows as many of them as the stage's pvp
 * resource value. Start places each bar length / count further along x from startOffset. OnEnable
 * and UpdateValue set how many bars are active.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerResource : Singleton<MultiplayerResource>
{
  [SerializeField]
  private Vector3 startOffset = default;

  [SerializeField]
  private float length = default;

  [SerializeField]
  private List<Transform> resourceBars = new List<Transform>();

  public void Start()
  {
    var position = startOffset;

    for (int i = 0; i < resourceBars.Count; i++)
    {
      var resourceBar = resourceBars[i];
      resourceBar.localPosition = position;

      // With 4 bars and length 2, the bars sit at x offsets 0, 0.5, 1 and 1.5, so the last bar
      // stops short of the line's end.
      position.x += length / resourceBars.Count;
    }
  }

  public void OnEnable()
  {
    if (PausableSingleton<Stage>.HasInstance())
    {
      UpdateValue(PausableSingleton<Stage>.Instance.PvpResource);
    }
  }

  public void UpdateValue(int value)
  {
    for (int i = 0; i < resourceBars.Count; i++)
    {
      // A value of 0 or less hides every bar, and any value at or above the bar count shows them
      // all.
      resourceBars[i].gameObject.SetActive(i < value);
    }
  }

  public void OnDrawGizmos()
  {
    // Drawing in local space matches the localPosition values set in Start.
    Gizmos.matrix = transform.localToWorldMatrix;
    Gizmos.DrawWireSphere(startOffset, 0.1f);
    Gizmos.DrawLine(startOffset, new Vector3(startOffset.x + length, startOffset.y, startOffset.z));
  }
}
