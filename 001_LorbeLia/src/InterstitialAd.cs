/*
 * Placeholder interstitial: Show moves the ads state machine to Interstitial and labels the
 * location, and Close returns it to Off and notifies AdService that the ad finished.
 */
using UnityEngine;

public class InterstitialAd : Singleton<InterstitialAd> {

    [SerializeField]
    private UILabel label;
    
    public void Show(string locationId) {
        Singleton<MainGUIFSM>.Instance.Go("AdsFSM", "Interstitial");
        label.text = "Showing interstitial at " + locationId;
    }
    
    public void Close() {
        Singleton<MainGUIFSM>.Instance.Go("AdsFSM", "Off");
        Singleton<AdService>.Instance.FireInterstitialFinished();
    }
}
