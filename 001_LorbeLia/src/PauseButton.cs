using Brimedor;
using UnityEngine;

public class PauseButton : MonoBehaviour
{
  [SerializeField]
  private SceneLoad pause = default;

  public void OnStopClick()
  {
    pause.Load(this, Done);
  }

  private void Done(GameScene gameScene)
  {
    Singleton<PausePanel>.Instance.Open(Vector3.zero);
  }

  public void OnBackClick()
  {
    PausableSingleton<Stage>.Instance.Stop();
    LevelEnd.HideAndGoToMapOrMenu();
  }

  public void OnApplicationPause(bool isPausing)
  {
    if (isPausing)
    {
      // Losing focus pauses only during play with the shop closed, so the shop is not covered by
      // the pause scene.
      if (Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentStateName == "Play" && Singleton<MainGUIFSM>.Instance.ShopFSM.CurrentStateName == "Off")
      {
        pause.Load(this, Done);
      }
    }
  }

  public void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      if (Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentStateName == "Play")
      {
        // Escape opens the pause scene when not already paused; while paused it closes the topmost
        // thing first.
        if (Singleton<MainGUIFSM>.Instance.SplashFSM.CurrentStateName != "Pause" && PausableSingleton<Stage>.Instance.LevelState == LevelState.Playing)
        {
          pause.Load(this, Done);
        }
        else if (PausableSingleton<Stage>.Instance.LevelState == LevelState.Playing)
        {
          // An open dialog takes the back press before the pause screen is resumed.
          if (DialogPopup.TryClose())
          {
            return;
          }

          // A back press that just left the settings screen is consumed once here instead of
          // resuming.
          if (Singleton<BackButtonService>.Instance.wasSettings)
          {
            Singleton<BackButtonService>.Instance.wasSettings = false;
            return;
          }

          Singleton<MainGUIFSM>.Instance.Go("SplashFSM", "Off");
          Singleton<PausePanel>.Instance.OnResume();
        }
      }
    }
  }
}
