/*
 * Debug panel that mirrors one social share service singleton into UI widgets and writes edits
 * back to it. Start waits for game progress to load, subscribes to the service's state and
 * share-reward events, then fills the widgets. Every event handler and edit callback ends with
 * UpdateLayout, so the panel re-reads the whole service state each time.
 */
using System.Collections;
using UnityEngine;

public class SocialDataPanel<TService> : MonoBehaviour where TService : SocialShareService<TService> {
    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UIInput idInput;

    [SerializeField]
    private UIInput nameInput;

    [SerializeField]
    private UIToggle hasConnectedToggle;

    [SerializeField]
    private UIInput shareRewardReceivedInput;

    [SerializeField]
    private IntLabel shareReward;

    [SerializeField]
    private GameObject shareContent;

    [SerializeField]
    private UILabel state;

    /// <summary>
    /// Runs as a coroutine that yields one frame at a time until the GameProgress singleton exists
    /// and reports Loaded, so the subscriptions and the first layout see loaded progress data.
    /// </summary>
    public IEnumerator Start() {
        while (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded) {
            yield return null;
        }

        Log.Info(Singleton<TService>.Instance.SocialNetworkName, "post start");
        Singleton<TService>.Instance.StateChanged += CurrentOnStateChanged;
        Singleton<TService>.Instance.ShareRewardAvailable += InstanceOnShareRewardAvailable;
        UpdateLayout();
    }

    private void InstanceOnShareRewardAvailable(Reward reward) {
        UpdateLayout();
    }

    /// <summary>
    /// Reads every displayed value straight from the service on each call and keeps no copy of its
    /// own, so calling it repeatedly only refreshes the widgets.
    /// </summary>
    public virtual void UpdateLayout() {
        Log.Info(Singleton<TService>.Instance.SocialNetworkName, "updating layout");
        nameLabel.text = Singleton<TService>.Instance.SocialNetworkName;
        idInput.value = Singleton<TService>.Instance.MyId;
        nameInput.value = Singleton<TService>.Instance.MyName;
        hasConnectedToggle.value = Singleton<TService>.Instance.HasConnected;
        Log.Info(
            Singleton<TService>.Instance.SocialNetworkName,
            "share reward: " + Singleton<TService>.Instance.IsShareRewardAvailable() + ": " + Singleton<TService>.Instance.ShareReward.Reward.Gold);
        shareContent.SetActive(Singleton<TService>.Instance.IsShareRewardAvailable());
        shareReward.Value = Singleton<TService>.Instance.ShareReward.Reward.Gold;
        Log.Info(Singleton<TService>.Instance.SocialNetworkName, "has connected: " + Singleton<TService>.Instance.HasConnected);
        shareRewardReceivedInput.value = Singleton<TService>.Instance.ShareRewardReceivedTime.ToString();
        state.text = System.Enum.GetName(typeof(SocialServiceState), Singleton<TService>.Instance.CurrentState);
    }

    /// <summary>
    /// Parses the edited text as a tick count, and TryParse yields 0 on unparsable text. For
    /// example, entering "abc" stores tick 0, which makes the last reward look thousands of years
    /// old, so the reward shows as available whenever the interval is positive.
    /// </summary>
    public void ShareRewardChanged() {
        string value = UIInput.current.value;
        long time = 0;
        long.TryParse(value, out time);
        Singleton<TService>.Instance.ShareRewardReceivedTime = time;
        UpdateLayout();
    }

    public void HasConnectedChanged() {
        bool value = UIToggle.current.value;
        Log.Info(Singleton<TService>.Instance.SocialNetworkName, "HasConnectedChanged: " + value);
        Singleton<TService>.Instance.HasConnected = value;
        UpdateLayout();
    }

    private void CurrentOnStateChanged(SocialServiceState socialServiceState) {
        state.text = System.Enum.GetName(typeof(SocialServiceState), socialServiceState);
        UpdateLayout();
    }

    public void Connect() {
        Singleton<TService>.Instance.Connect();
    }

    public void Disconnect() {
        Singleton<TService>.Instance.Disconnect();
    }
}
