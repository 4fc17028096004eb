using UnityEngine;

public class CampaignButton : MonoBehaviour {

    public UILabel Title;
    public UISprite Star1;
	public UISprite Star2;
	public UISprite Star3;

    CampaignDesc desc;

	public CampaignDesc Desc {
        get { return desc; }
		set {
			desc = value;
			Title.text = desc.Title; 
		}
	}

    public void OnClick() {

        // Only campaigns that have a map and are unlocked open the map; every other campaign goes
        // straight to play.
        if(desc.HasMap && Singleton<GameProgress>.Instance.IsCampaignUnlocked (desc.Name)) {
            // This is a campaign that has a map (like the main campaign (not the off main quests))
            Singleton<BrimedorUserService>.Instance.SetLastLevel(desc.Stages[0].Levels[0]);

            Singleton<MainGUIFSM>.Instance.MainFSM.Go("Map");

        } else {
            // This is a campaign without a map ("off" quest). Just attempt to load the stage and start play.
            PausableSingleton<Stage>.Instance.Current = Singleton<GameProgress>.Instance.GetLastUnlockedStageInCampaign(desc);

            Singleton<MainGUIFSM>.Instance.MainFSM.Go("Level");
        }
    }
}
