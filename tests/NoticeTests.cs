/*
 * Starts the game in the constructor, then raises each notice through a service or an engine call
 * and checks the popup machines, the notifications held in EtceteraAndroid's list, and scene
 * objects. EnterTheMap strips "/Tag" from the badge path to wait for the Trollopedia button
 * itself, so tests can then ask whether its badge is shown.
 */
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The notices of the started game: notification popups, local notifications, the achievement popup and the
/// Trollopedia's badges.
/// </summary>
[Collection("Engine")]
public class NoticeTests : GameOnAFreshSave
{
	private const string Trollopedia = "UI Root/Camera/Trollopedia/Trollopedia";
	private const string TrollopediaBadge = "UI Root/Camera/Map/Map/Menu/Trollopedia/Tag";

	public NoticeTests()
	{
		StartTheGame();
	}

	private static void EnterTheMap()
	{
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		RunUntil(() => GameObject.Find(TrollopediaBadge.Replace("/Tag", "")) != null);
	}

	[Fact]
	public void GoldFromAnAdNetworkShowsItsPopupOnTheMap()
	{
		EnterTheMap();

		Singleton<AdService>.Instance.GoldReceived(string.Empty, 50);
		RunUntil(() => GameObject.Find("UI Root/Camera/Popup/GoldRewardPopup/GoldRewardPopup") != null);

		Assert.Equal("On", MainGUIFSM.Instance.GoldRewardPopupFSM.CurrentStateName);
		// Once the popup is shown, no notification with the ad coins flag is expected to be left.
		Assert.Null(NotificationService.FirstNotification(NotificationFlag.AdServiceCoinsReceived));
	}

	[Fact]
	public void PausingTheAppSchedulesTheGenericAndTheQuestNotificationAndResumingCancelsThem()
	{
		// The list is cleared first, so the count of two covers only what this pause schedules.
		EtceteraAndroid.ScheduledNotifications.Clear();

		Engine.ApplicationPause(true);
		Assert.Equal(2, EtceteraAndroid.ScheduledNotifications.Count);
		Assert.Contains(EtceteraAndroid.ScheduledNotifications, n => n.Subtitle == "Push.QuestReady.Description");

		Engine.ApplicationPause(false);
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
	}

	[Fact]
	public void AnUnlockedAchievementShowsItsPopupAndIsListedAsNew()
	{
		AchievementDesc achievement = AchievementRegistry.FirstQuestCompleted;
		// Reporting the achievement is enough to raise its popup with the achievement's title; the
		// achievements screen then lists it with a New mark.
		AchievementService.Instance.ReportAchievement(achievement, 1);
		const string popup = "UI Root/Camera/Popup/AchievementPopup/AchievementPopup";
		RunUntil(() => GameObject.Find(popup) != null);
		Assert.Equal(achievement.Title, GameObject.Find(popup + "/Title").GetComponent<UILabel>().text);

		EnterTheMap();
		Click("UI Root/Camera/Map/Map/Menu/Achievements");
		RunUntil(() => GameObject.Find("UI Root/Camera/Achievement/Achievement/Grid/" + achievement.Name + "/New") != null);
	}

	[Fact]
	public void ViewingEveryCardTheTrollopediaShowsClearsTheMapsBadgeForGood()
	{
		// Cards of several kinds are added before the map opens, so the badge is shown and the
		// Viking tab carries a New mark.
		Deck.Instance.AddCard(CardRegistry.CardViking_VikingMeleeSword);
		Deck.Instance.AddCard(CardRegistry.CardTroll_Miner);
		Deck.Instance.AddCard(CardRegistry.FindByName("CardUnlock_Gate_Bridge"));
		EnterTheMap();
		Assert.NotNull(GameObject.Find(TrollopediaBadge));

		Click("UI Root/Camera/Map/Map/Menu/Trollopedia");
		RunUntil(() => GameObject.Find(Trollopedia + "/Trolls/Grid/CardTroll_Miner") != null);
		Assert.NotNull(GameObject.Find(Trollopedia + "/VikingToggle/New"));
		// ViewAll on the troll tab clears that tab's New mark without marking the Slingshot, which
		// is not yet owned.
		Click(Trollopedia + "/Trolls/ViewAll");
		Assert.Null(GameObject.Find(Trollopedia + "/TrollToggle/New"));
		Assert.False(GameProgress.Instance.IsCardViewed(CardRegistry.CardTroll_Slingshot));

		// A card gained while the screen is there gets its tile, named after it.
		Deck.Instance.AddCard(CardRegistry.CardTroll_Slingshot);
		Assert.NotNull(GameObject.Find(Trollopedia + "/Trolls/Grid/CardTroll_Slingshot"));
		// The badge goes only after every tab's cards are viewed and the screen is left with Back.
		Click(Trollopedia + "/Trolls/ViewAll");
		Click(Trollopedia + "/VikingToggle");
		Click(Trollopedia + "/Vikings/ViewAll");
		Click(Trollopedia + "/Back");
		Assert.Null(GameObject.Find(TrollopediaBadge));

		// Saving and restarting checks that the viewed marks persist; the one second wait gives
		// the map time to show a badge if it were still due.
		PlayerPrefs.Save();
		TestGame.Stop();
		StartTheGame();
		EnterTheMap();
		Wait(1);
		Assert.Null(GameObject.Find(TrollopediaBadge));
	}
}
