/*
 * Debug button that makes a chosen campaign current and unlocks it. It sets the last level to the
 * first level of the campaign's first stage, marks progress dirty and loads the map scene.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// PlayDebugCampaign
//------------------------------------------------------------------------------
public class PlayDebugCampaign : MonoBehaviour
{
  [SerializeField]
  private CampaignDesc campaign;

  [SerializeField]
  private SceneLoad map = default;

  public void OnClick()
  {
    Singleton<Campaign>.Instance.Current = campaign;
    Singleton<GameProgress>.Instance.DebugUnlockCampaign(campaign);

    var firstStage = campaign.Stages.FindFirst();
    if (firstStage != null)
    {
      // Levels[0] requires the first stage to have at least one level.
      Singleton<BrimedorUserService>.Instance.SetLastLevel(firstStage.Levels[0]);
    }
    else
    {
      Debug.LogError("First level in campaign is null", campaign);
    }

    // Progress is marked dirty even when no first stage was found.
    Singleton<GameProgress>.Instance.SetDirty();
    map.Load(this, null);
  }
}
