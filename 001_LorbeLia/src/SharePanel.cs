/*
 * Runs the post-level share panel. OnEnable shows a share button for each available service and
 * hides the background when none is available. Twitter sharing builds a localized message from
 * level stats and opens a tweet composer when connected; otherwise it only starts a connect.
 * Facebook sharing opens a wall-post composer when connected; otherwise it connects, with the
 * connect reward when one is available. A successful post grants the share reward or shows a
 * thank-you popup, then disables that button until the panel is enabled again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SharePanel : MonoBehaviour
{
	/// <summary>
	/// Boss viking entries collected in Start. Start appends without clearing, so it must run only
	/// once.
	/// </summary>
	private readonly List<VikingDesc> bosses = new List<VikingDesc>();

	[SerializeField]
	private GameObject background;

	[SerializeField]
	private UISprite backgroundSprite;

	[SerializeField]
	private GameObject everyplay;

	[SerializeField]
	private EveryplayShareButton everyplayButton;

	[SerializeField]
	private GameObject twitter;

	[SerializeField]
	private TwitterShareButton twitterButton;

	[SerializeField]
	private GameObject facebook;

	[SerializeField]
	private FacebookShareButton facebookButton;

	[SerializeField]
	private EnvelopContent envelop;

	public void Start()
	{
		// The bit test keeps entries whose Categories include the Boss flag, whatever other flags
		// they also carry.
		bosses.AddRange(VikingRegistry.Items.Where(entry => (entry.Categories & UnitDesc.UnitCategory.Boss) == UnitDesc.UnitCategory.Boss));
	}
	
	public VikingDesc FindKilledBoss()
	{
		var levelStats = LevelStats.Instance;
		// Returns the first boss the level stats report as killed, or null if none was killed or
		// the list is empty.
		return bosses.FirstOrDefault(levelStats.VikingKilled);
	}

	public void OnEnable()
	{
		// Re-enables buttons that an earlier successful share had disabled.
		everyplayButton.IsEnabled = true;
		twitterButton.IsEnabled = true;
		facebookButton.IsEnabled = true;

		// Handles Everyplay swithing on/off if server sends new values while app is open.
		everyplayButton.SetActive(EveryplayService.Instance.IsAvailable);
		twitterButton.SetActive(TwitterService.Instance.IsAvailable);
		facebookButton.SetActive(FacebookService.Instance.IsAvailable);
		// The background stays visible if at least one of the three services is available.
		NGUITools.SetActive(background, EveryplayService.Instance.IsAvailable || TwitterService.Instance.IsAvailable || FacebookService.Instance.IsAvailable);
		envelop.UpdateAnchors();

		if (backgroundSprite != null)
		{
			backgroundSprite.UpdateAnchors();
		}
	}

	private string CreateTwitterMessage()
	{
		var levelStats = LevelStats.Instance;

		LevelDesc levelDesc = levelStats.Level;
		if (levelDesc == null)
		{
			Log.ErrorNullRef("Social", "levelDesc");
			return string.Empty;
		}

		string stageNameKey = levelDesc.TitleLoc;
		StageDesc stageDesc = levelDesc.Stage;

		// oldLevel comes from the round stored in level stats, newLevel from the stage's current
		// round. For horde stages, a higher newLevel picks the level-completed text.
		int oldLevel = HordeStage.Level(levelStats.Round);
		int newLevel = HordeStage.Level(PausableSingleton<Stage>.Instance.Round);
		int personalBest = 0;
		string bossNameKey = string.Empty;
		string friendName = string.Empty;

		User friendPassed = LevelStats.Instance.LeaderboardFriendPassed;

		if (stageDesc == null)
		{
			Log.ErrorNullRef("Social", "stageDesc");
			return string.Empty;
		}

		bool isHordeLevel = stageDesc.StageType == StageDesc.Type.Horde;

		string socialShareString;

		if (isHordeLevel)
		{
			// SocialShare.HordeLevelCompleted or
			// SocialShare.HordeRoundCompleted or
			// SocialShare.HordeFriendPassed
			if (newLevel > oldLevel)
			{
				socialShareString = "SocialShare.HordeLevelCompleted";
				
				// In horde stages, the friend-passed text is used only when the level also went
				// up.
				if (friendPassed != null)
				{
					socialShareString = "SocialShare.HordeFriendPassed";
					friendName = friendPassed.NameLoc;
				}
			}
			else
			{
				socialShareString = "SocialShare.HordeRoundCompleted";
			}
		}
		else
		{
			// SocialShare.LevelCompleted or
			// SocialShare.BossDefeated or
			// SocialShare.PersonalBest or
			// SocialShare.FriendPassed
			socialShareString = "SocialShare.LevelCompleted";
			// Later checks override earlier ones, so priority runs friend passed, personal best,
			// boss defeated, then level completed. For example, a boss kill that also sets a high
			// score yields PersonalBest.
			VikingDesc bossFeated = FindKilledBoss();
			if (bossFeated != null)
			{
				socialShareString = "SocialShare.BossDefeated";
				bossNameKey = bossFeated.TitleLoc;
			}

			personalBest = PersonalBestScore();

			if (personalBest > 0)
			{
				socialShareString = "SocialShare.PersonalBest";
			}
			if (friendPassed != null)
			{
				socialShareString = "SocialShare.FriendPassed";
				friendName = friendPassed.NameLoc;
			}
		}

		// Arguments are fixed: {0} link, {1} stage title key, {2} new level, {3} personal best,
		// {4} boss title key, {5} friend name. Each template uses the ones it needs.
		return string.Format(
			LocalizationExt.Get(socialShareString),
			FacebookService.GetTrollsUrl(LinkSource.TwitterPost),
			stageNameKey,
			newLevel, 
			personalBest,
			bossNameKey,
			friendName);
	}

	/// <summary>
	/// Returns the new leaderboard score only if it beats the old one, else 0. For example, old
	/// 1200 and new 1500 gives 1500, while new 1100 gives 0.
	/// </summary>
	int PersonalBestScore()
	{
		LevelStats levelStats = LevelStats.Instance;
		int originalHighscore = LevelStats.Instance.OldLeaderboardScore;
		if (levelStats.LeaderboardScore > originalHighscore)
		{
			return levelStats.LeaderboardScore;
		}
		return 0;
	}

	public void OnShareTwitter()
	{
		Analytics.LogEvent("TwitterShare", "Level", Stage.Instance.Level.Name);

		string message = CreateTwitterMessage();
		// An empty message means the level or stage data was null, so nothing is posted.
		if (string.IsNullOrEmpty(message))
		{
			Log.ErrorNullRef("Twitter", "message");
			return;
		}

		PostToFeed(message);
	}

	private void PostToFeed(string message)
	{
		if (!TwitterService.Instance.IsConnected)
		{
			// When not connected, only a connect is started here; no tweet is composed in this
			// call.
			TwitterService.Instance.Connect(null, null);
			Analytics.LogEvent("TwitterConnect", "Source", name);
			
		}
		else
		{
			TwitterService.Instance.ShowTweetComposer(message, TweetSuccess, PopupService.Instance.ShowShareFailed);
		}
	}

	private void TweetSuccess(object response)
	{
		if (TwitterService.Instance.IsShareRewardAvailable())
		{
			TwitterService.Instance.ReceiveShareReward();
		}
		else
		{
			PopupService.Instance.ShowShareThankYou();
		}

		// After one successful tweet the button is disabled; OnEnable turns it back on.
		twitterButton.IsEnabled = false;
	}

	public void OnTwitterConnectSuccessWithoutReward(string message)
	{
		TwitterService.Instance.ShowTweetComposer(message, TweetSuccess, PopupService.Instance.ShowShareFailed);
	}

	public void OnShareFacebook()
	{
		Analytics.LogEvent("FacebookShare", "Level", Stage.Instance.Level.Name);

		PostToWall();
	}
	
	private void PostToWall()
	{
		if (FacebookService.Instance.IsConnected)
		{
			FacebookService.Instance.ShowWallPostComposer(WallPostSuccess, PopupService.Instance.ShowShareFailed);
		}
		else if (FacebookService.Instance.IsConnectRewardAvailable())
		{
			Analytics.LogEvent("FacebookConnect", "Source", name);
			FacebookService.Instance.Connect(FacebookService.Instance.ReceiveConnectReward, PopupService.Instance.ShowConnectFailed);
		}
		else
		{
			Analytics.LogEvent("FacebookConnect", "Source", name);
			FacebookService.Instance.Connect(OnFacebookConnectSuccessWithoutReward, PopupService.Instance.ShowConnectFailed);
		}
	}

	private void OnFacebookConnectSuccessWithoutReward()
	{
		FacebookService.Instance.ShowWallPostComposer(WallPostSuccess, PopupService.Instance.ShowShareFailed);
	}

	private void WallPostSuccess()
	{
		if (FacebookService.Instance.IsShareRewardAvailable())
		{
			FacebookService.Instance.ReceiveShareReward();
		}
		else
		{
			PopupService.Instance.ShowShareThankYou();
		}

		facebookButton.IsEnabled = false;
	}

	public void OnShareVideo()
	{
	}
}
