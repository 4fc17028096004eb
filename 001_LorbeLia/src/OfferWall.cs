/// <summary>
/// Moves the ads state machine to its interstitial state and back to off, and reports the
/// interstitial as finished on close.
/// </summary>
public class OfferWall: Singleton<OfferWall>
{
	
    public void Show()
    {
        Singleton<MainGUIFSM>.Instance.Go("AdsFSM", "Interstitial");
	}

    public void Close()
    {
        Singleton<MainGUIFSM>.Instance.Go("AdsFSM", "Off");
        Singleton<AdService>.Instance.FireInterstitialFinished();
	}
}
