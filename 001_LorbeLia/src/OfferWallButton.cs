/*
 * Shows its content only when ads are enabled and the ad service has the offerwall enabled.
 * Pressing it opens the offerwall tagged with the configured source.
 */
using UnityEngine;

public class OfferWallButton : MonoBehaviour
{
    public void Reset()
    {
        content.Reset();
    }

    [SerializeField]
    private ContentPanel content;

    [SerializeField]
    private string source = "Shop";

    public void Start()
    {
        // Subscribing in Start makes visibility follow each ads-enabled change reported by
        // AdService.
        AdService.ListenForAdsEnabled(OnAdsEnabled);
    }

    void OnAdsEnabled(bool enabled)
    {
        // Without an ad service instance the content is always hidden, whatever the flag says.
        if (Singleton<AdService>.HasInstance() && Singleton<AdService>.Instance.IsOfferwallEnabled)
        {
            content.SetActive(enabled);
        }
        else
        {
            content.SetActive(false);
        }
    }

    public void OnShowOfferWall()
    {
        Singleton<AdService>.Instance.ShowOfferwall(null, source);
    }
}
