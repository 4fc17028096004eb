/*
 * Hides the button unless an ad service exists and has ads enabled. On click it shows a two-choice
 * dialog that starts either a video ad or the offerwall, passing this GameObject's name to the ad
 * service.
 */
using UnityEngine;

/// <summary>
/// Lets the player choose between a video ad and the offerwall.
/// </summary>
public class ShowOfferWallButton : MonoBehaviour
{
    public void Start()
    {
        NGUITools.SetActive(gameObject, Singleton<AdService>.HasInstance() && Singleton<AdService>.Instance.IsAdsEnabled);
    }

    public void Click()
    {
        if (Singleton<AdService>.HasInstance())
        {
            Singleton<PopupService>.Instance.ShowDialogPopup("Ads.WhichType.Title".Get(), "Ads.WhichType.Description".Get(), false, "Ads.VideoAd".Get(), ShowVideoAd, "Ads.Offerwall".Get(), ShowOfferwall);
        }
    }

    public void ShowVideoAd()
    {
        Singleton<AdService>.Instance.ShowVideoAd(name, true);
    }

    public void ShowOfferwall()
    {
        Singleton<AdService>.Instance.ShowOfferwall(null, name);
    }
}
