/*
 * Counts this object as a pause reason while it is enabled. It increments the shared Pause count
 * on enable and decrements it on disable.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// PauseGameWhenEnabled
//------------------------------------------------------------------------------
public class PauseGameWhenEnabled : MonoBehaviour
{
  private void OnEnable()
  {
    if (PausableSingleton<LorbeLia.Pause>.HasInstance())
    {
      // Each enabled object adds one, so several objects can hold the count up together.
      PausableSingleton<LorbeLia.Pause>.Instance.PauseCount++;
    }
  }

  private void OnDisable()
  {
    if (PausableSingleton<LorbeLia.Pause>.HasInstance())
    {
      PausableSingleton<LorbeLia.Pause>.Instance.PauseCount--;
    }
  }
}
