/// <summary>
/// Where in the game an ad is shown; its name is passed to the networks and to analytics.
/// </summary>
public enum AdLocation
{
    LevelComplete,
    DefeatRetry,
    ShopVideoIncentivized,
    ShopOfferwallFail
}
