using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The victory's share panel: a share that succeeds is paid the network's share reward, once in its days between rewards.
/// </summary>
[Collection("Engine")]
public class ShareTests : GameOnAFreshSave, IDisposable
{
	private const string Share = "UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Share";

	public ShareTests()
	{
		StartTheGame();
	}

	void IDisposable.Dispose()
	{
		TwitterAndroid.SignInForTest(null);
		Dispose();
	}

	[Fact]
	public void ASuccessfulTweetIsPaidTheShareRewardOnce()
	{
		TwitterAndroid.SignInForTest("me");
		TwitterAndroid.SetResponseForTest("/1.1/statuses/update.json", new Dictionary<string, object>());
		Campaign.Instance.UnlockStage(StageRegistry.Forest_6);
		WinTheStageFromTheMap("Campaign/Stages/Forest6");
		int gold = GameProgress.Instance.Gold.Value;

		Tweet();
		Assert.Equal(gold + TwitterService.Instance.ShareReward.Reward.Gold, GameProgress.Instance.Gold.Value);
		Assert.False(TwitterService.Instance.IsShareRewardAvailable());

		// The panel opened again has its buttons on: the second tweet is thanked and not paid.
		GameObject panel = GameObject.Find(Share);
		panel.SetActive(false);
		panel.SetActive(true);
		Tweet();
		Assert.Equal(gold + TwitterService.Instance.ShareReward.Reward.Gold, GameProgress.Instance.Gold.Value);
	}

	private static void Tweet()
	{
		Click(Share + "/Twitter");
		Wait(1);
		Click("UI Root/Camera/Popup/TwitterPopup/TwitterPopup/Post");
	}
}
