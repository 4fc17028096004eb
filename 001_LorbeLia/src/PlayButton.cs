/*
 * Starts play from the menu. It loads the map scene when the last campaign has a map, and
 * otherwise fades and plays the stage directly. The button is disabled after a click to stop
 * repeat presses, and it is re-enabled each time it is enabled.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// PlayButton
//------------------------------------------------------------------------------
public class PlayButton : MonoBehaviour
{
  [SerializeField]
  private SceneLoad map = default;

  [SerializeField]
  private UIButton button = default;

  public void OnEnable()
  {
    button.isEnabled = true;
  }

  public void Play()
  {
    if (Singleton<GameProgress>.Instance.LastCampaign.HasMap)
    {
      // The scene service hosts the load, and no completion callback is passed.
      map.Load(Singleton<SceneService>.Instance, null);
    }
    else
    {        
      StartCoroutine(PausableSingleton<Stage>.Instance.FadeAndPlay(false));
    }

    button.isEnabled = false;
  }
}
