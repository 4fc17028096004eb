/// <summary>
/// Plain field-only record of a leaderboard's title, sort order, id and icon.
/// </summary>
public class GPGLeaderboardMetadata
{
   public string title;
   public double order;
   public string leaderboardId;
   public string iconUrl;
}
