/*
 * Shows the player's received-star count against the star total on the map, and opens the stars
 * leaderboard when clicked. The label hides itself when the tutorial reports its GUI element as
 * not visible. Start runs as a coroutine that waits until game progress is loaded and a stage
 * exists, then subscribes to level end so the label refreshes after each level. OnEnable refreshes
 * it too.
 */
using System.Collections;
using UnityEngine;

//------------------------------------------------------------------------------
// MapStarLabel
//------------------------------------------------------------------------------
public class MapStarLabel : MonoBehaviour
{
  [SerializeField]
  private ObjectFormatLabel label = default;

  [SerializeField]
  private GUIElementId element = default;

  [SerializeField]
  private SceneLoad sceneLoad = default;

  /// <summary>
  /// Editor reset hook: takes the first child format label and defaults the element id to the star
  /// label.
  /// </summary>
  public void Reset()
  {
    label = GetComponentInChildren<ObjectFormatLabel>();
    element = GUIElementId.StarLabel;
  }

  public IEnumerator Start()
  {
    // This polls once per frame, so the subscription below can never happen before progress is
    // loaded and the stage exists.
    while (!Singleton<GameProgress>.HasInstance() ||
          !Singleton<GameProgress>.Instance.Loaded ||
          !PausableSingleton<Stage>.HasInstance())
    {
      yield return null;
    }

    // The handler is removed in OnDestroy.
    Stage.LevelEndedEvent += OnLevelEnded;
  }

  private void OnLevelEnded(LevelDesc desc, LevelEndType type)
  {
    UpdateLayout();
  }

  public void OnDestroy()
  {
    // If the object is destroyed before Start's wait ends, this removes a handler that was never
    // added, which a C# delegate removal ignores.
    Stage.LevelEndedEvent -= OnLevelEnded;
  }

  public void OnEnable()
  {
    UpdateLayout();
  }

  public void Click()
  {
    StartCoroutine(sceneLoad.LoadAsync(this, Done));
  }

  private void Done(GameScene gameScene)
  {    
    Singleton<LeaderboardPanel>.Instance.SelectLeaderboard(LeaderboardRegistry.StarsReceived);
  }

  public void UpdateLayout()
  {
    NGUITools.SetActive(gameObject, TutorialPanel.IsGUIElementVisible(element));
    // The order sets the format arguments: stars received fills {0} and the star total fills {1}.
    label.Value = new object[]
    {
        GameProgress.ComputeStarsReceived,
        GameProgress.StarsTotal
    };
  }
}
