/*
 * Keeps one player's saved progress and exposes typed accessors for it: accounts, the active
 * account's cards, shop items, stages, scores, horde runs, achievements and quest, plus one social
 * record per linked service. All account-scoped accessors go through ActiveAccountData, which
 * reads Data.Accounts at Data.AccountIndex, so most members need a loaded singleton with a valid
 * active account. OnLoaded must run first: it fills in missing accounts and social records, seeds
 * the Gold resource and subscribes UpdateGold, which writes gold changes back into the account.
 * Setters call SetDirty only when a value really changes, and several changes raise the static
 * events declared at the top.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using TrollsModel;
using UnityEngine;

public class GameProgress : ProtobufSettings<GameProgress, GameProgressData> {
	#region Events
	/// <summary>
	/// Raised by AddCard after a card whose description has a gate is added and SetDirty has been
	/// called.
	/// </summary>
	public static event Action<GateDesc> GateUnlockedEvent;
	/// <summary>
	/// Raised only by OpenGate, which stores nothing itself and just passes the gate on to
	/// subscribers.
	/// </summary>
	public static event Action<GateDesc> GateOpenedEvent;
	/// <summary>
	/// Raised at the end of SetHordeData with the clamped round, after the horde record is written
	/// and SetDirty is called.
	/// </summary>
	public static event Action<EndlessLevelDesc, int> HordeRoundChangedEvent;
    /// <summary>
    /// A plain public delegate field rather than an event, so outside code can also assign or
    /// invoke it; ResetHorde invokes it after zeroing the horde round.
    /// </summary>
    public static Action<EndlessLevelDesc> EndlessReset;
    /// <summary>
    /// Receives the card description name whose viewed state ViewCard actually added or removed; a
    /// call that changes nothing does not raise it.
    /// </summary>
    public static event Action<string> CardViewedChanged;

    /// <summary>
    /// Raised by DebugReset and PremiumReset once the account has been rebuilt and SetDirty has
    /// been called.
    /// </summary>
    public static event Action Reset;
    #endregion

    public static bool IsLoaded {
        get {
            // Gives false rather than throwing when no singleton exists yet, so callers can check
            // readiness before touching Instance.
            return Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Loaded;
        }
    }

    protected override void OnLoaded(bool success) {
        // The rest of the class indexes Data.Accounts, so a save with no accounts gets one empty
        // account before anything reads the active account.
        if (Data.Accounts.Count == 0) {
            Data.Accounts.Add(new AccountData());
        }

        // Each social accessor reads a field of its SocialData without a null check, so all seven
        // records are created here when the save lacks them.
        if (Data.Facebook == null) {
            Data.Facebook = new SocialData();
        }
        if (Data.Twitter == null) {
            Data.Twitter = new SocialData();
        }
        if (Data.GameCenter == null) {
            Data.GameCenter = new SocialData();
        }
        if (Data.Everyplay == null) {
            Data.Everyplay = new SocialData();
        }
        if (Data.Google == null) {
            Data.Google = new SocialData();
        }
        if (Data.Amazon == null) {
            Data.Amazon = new SocialData();
        }
        if (Data.Windows == null) {
            Data.Windows = new SocialData();
        }

        // The first level of the first tutorial stage is the fallback position for a new player or
        // for a saved stage name that no longer exists in StageRegistry.
        var last = CampaignRegistry.Tutorial.Stages[0].Levels[0];
        if (string.IsNullOrEmpty(LastStageName) || StageRegistry.FindByName(LastStageName) == null) {
            Singleton<BrimedorUserService>.Instance.SetLastLevel(last);
        }

        // Makes sure the first tutorial stage is unlocked on every load, even for an existing save
        // whose list lacks it.
        if (!ActiveAccountData.UnlockedStageNames.Contains(last.Name)) {
            Campaign.Instance.UnlockStage(last.Stage);
        }

        // Moves the per-card Viewed flag into the ViewedCards name list and then clears the flag,
        // so after one load the list alone records viewed cards.
        for(int i = 0; i < Cards.Count; i++) {
            CardData card = Cards[i];
            if (card.Viewed) {
                ViewCard(card.CardDescName, true);
                card.Viewed = false;
            }
        }

        // Runs after the card list has been normalized above, so the deck is rebuilt from the card
        // data as it now stands.
        Deck.Instance.UpdateDeckFromData();

        // Copies each saved social identity onto the user service's current user, but only when
        // that user has no id for the service yet and the save holds both an id and a name;
        // UpdateUser is then called once with all the changes.
        if (UserService.HasInstance() && UserService.Instance.Me != null) {
            if (string.IsNullOrEmpty(UserService.Instance.Me.FacebookId)
                && !string.IsNullOrEmpty(FacebookId) && !string.IsNullOrEmpty(FacebookName)) {
                UserService.Instance.Me.FacebookUser = new SocialUser() { Id = FacebookId, Name = FacebookName };
            }
            if (string.IsNullOrEmpty(UserService.Instance.Me.TwitterId)
            && !string.IsNullOrEmpty(TwitterId) && !string.IsNullOrEmpty(TwitterName)){
                UserService.Instance.Me.TwitterUser = new SocialUser() { Id = TwitterId, Name = TwitterName };
            }
            if(string.IsNullOrEmpty(UserService.Instance.Me.GameCenterId)
                && !string.IsNullOrEmpty(GameCenterId) && !string.IsNullOrEmpty(GameCenterName)) {
                UserService.Instance.Me.GameCenterUser = new SocialUser() { Id = GameCenterId, Name = GameCenterName };
            }
            if (string.IsNullOrEmpty(UserService.Instance.Me.GoogleId)
                && !string.IsNullOrEmpty(GoogleId) && !string.IsNullOrEmpty(GoogleName)) {
                UserService.Instance.Me.GoogleUser = new SocialUser() { Id = GoogleId, Name = GoogleName };
            }
            if (string.IsNullOrEmpty(UserService.Instance.Me.AmazonId)
                && !string.IsNullOrEmpty(AmazonId) && !string.IsNullOrEmpty(AmazonName)) {
                UserService.Instance.Me.AmazonUser = new SocialUser() { Id = AmazonId, Name = AmazonName };
            }
            UserService.Instance.UpdateUser(UserService.Instance.Me);
        }
        // Seeding gold from the account comes before subscribing, so the initial value does not
        // travel back through UpdateGold.
        SeedGold();
        // Removing the handler before adding it keeps one subscription when OnLoaded runs more
        // than once on the same instance.
        Gold.Changed -= UpdateGold;
        Gold.Changed += UpdateGold;

        // A save below version 1 has five achievements set back to zero progress and is then
        // marked version 1, so this block runs once per save.
        if (Data.Version < 1) {
            Log.Info("GameProgress", Data.ToString(), this);
            Log.Warn("GameProgress", "Updating GameProgressData from version 0 to version 1: Resetting possibly incorrectly awarded achievements.", this);
            SetAchievementProgress(AchievementRegistry.AllStarsReceived, 0);
            SetAchievementProgress(AchievementRegistry.VikingsKilled1, 0);
            SetAchievementProgress(AchievementRegistry.VikingsKilled2, 0);
            SetAchievementProgress(AchievementRegistry.VikingsKilled3, 0);
            SetAchievementProgress(AchievementRegistry.ZapMultikill, 0);
            Log.Info("GameProgress", Data.ToString(), this);
            Data.Version = 1;
        }
        Log.Info("Quest","Loaded quest: "+ActiveAccountData.Quest, null);
        // The base load handling runs last, after the account, social records, cards, gold and
        // version have been brought into shape.
        base.OnLoaded(success);
    }

    /// <summary>
    /// Holds the gold value the game displays; its Changed event feeds UpdateGold, which stores the
    /// value in the active account.
    /// </summary>
    public Resource Gold = new Resource();

    private void SeedGold() {
        // Sets both the value and the apparent value at once, so no change is shown when loading;
        // without an active account gold starts at 0.
        Gold.UpdateValueAndApparentImmediate(ActiveAccountData != null ? ActiveAccountData.Gold : 0);
    }

    public static AccountData ActiveAccountData {
        get {
            // Logs an error and returns null instead of throwing when no instance exists; callers
            // that use the result directly still need a loaded singleton.
            if (!Singleton<GameProgress>.HasInstance()) {
                Log.Error("Progress", ErrorCode.MissingGameProgress, "Gameprogress does not have an instance", null);
                return null;
            }
            return Instance.CurrentAccountData;
        }
    }

    public static bool IsPremium {
        // Reading is safe without an instance and gives false, but the setter writes through
        // Instance and therefore needs the singleton.
        get { return Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Data.IsPremium; }
        set {
            Instance.Data.IsPremium = value;
            Instance.SetDirty();
        }
    }

    public bool ShopUnlocked {
        // Reads false when there is no active account, while the setter expects an active account
        // to be present.
        get { return ActiveAccountData != null && ActiveAccountData.ShopUnlocked; }
        set {
            if(ActiveAccountData.ShopUnlocked == value) {
                return;
            }
            ActiveAccountData.ShopUnlocked = value;
            SetDirty();
        }
    }

    #region Account management
    public AccountData CurrentAccountData {
        // Returns null when the stored index points past the end of Data.Accounts, for example
        // index 2 with only one account.
        get { return Data != null && Data.AccountIndex < Data.Accounts.Count ? Data.Accounts[Data.AccountIndex] : null; }
    }

    public int AccountIndex {
        get { return Data.AccountIndex; }
        set {
            // Setting the same index does nothing; a real change calls SetDirty and then tells
            // AccountService listeners that the active account switched.
            if (Data.AccountIndex == value) {
                return;
            }
            Data.AccountIndex = value;
            SetDirty();
            if (AccountService.ActiveAccountChangedEvent != null) {
                AccountService.ActiveAccountChangedEvent();
            }
        }
    }

    public StageDesc PreviousStageDesc {
        get {
            // Logs an error and returns null when there is no active account; an empty last stage
            // name also yields null, without logging.
            if (ActiveAccountData == null) {
                LogError("Progress", ErrorCode.NoAccount, "Gameprogress does not have an Active Account", null);
                return null;
            }
            return !string.IsNullOrEmpty(ActiveAccountData.LastStageName) ? StageRegistry.FindByName(ActiveAccountData.LastStageName) : null;
        }
    }

    public string LastUnlockedStageNameInCampaigns {
        get {
            // Converts the stage found in the tutorial campaign to its name, or null when no stage
            // is found.
            StageDesc stage = LastUnlockedStageInCampaigns;
            return stage != null ? stage.Name : null;
        }
    }

    public StageDesc LastUnlockedStageInCampaigns {
        // Looks only at the tutorial campaign from CampaignRegistry, whatever campaign the player
        // is in.
        get { return GetLastUnlockedStageInCampaign(CampaignRegistry.Tutorial); }
    }

    public string PlayerId {
        // Reads and writes the current account directly, so a missing account makes this throw;
        // ResetGame reads it before rebuilding the accounts and writes it back afterwards.
        get { return CurrentAccountData.PlayerId; }
        set {
            if (CurrentAccountData.PlayerId == value) {
                return;
            }
            CurrentAccountData.PlayerId = value;
            SetDirty();
        }
    }

    public string PlayerName {
        get { return CurrentAccountData.Name; }
        set {
            if (CurrentAccountData.Name == value) {
                return;
            }
            CurrentAccountData.Name = value;
            SetDirty();
        }
    }

    public static int InviteRewardsAcceptedCount {
        // Stored on the root data shared by all accounts, not per account; the setter skips
        // SetDirty when the value is unchanged.
        get { return Singleton<GameProgress>.Instance.Data.InviteRewardsAcceptedCount; }
        set {
            if (value == Singleton<GameProgress>.Instance.Data.InviteRewardsAcceptedCount) {
                return;
            }
            Singleton<GameProgress>.Instance.Data.InviteRewardsAcceptedCount = value;
            Singleton<GameProgress>.Instance.SetDirty();
        }
    }

    /// <summary>
    /// This and the following social accessors all follow one pattern: read or write a field of the
    /// provider's SocialData created in OnLoaded, and call SetDirty only when the new value
    /// differs.
    /// </summary>
    public string FacebookId {
        get { return Data.Facebook.Id; }
        set {
            if (Data.Facebook.Id == value) {
                return;
            }
            Data.Facebook.Id = value;
            SetDirty();
        }
    }

    public string FacebookName {
        get { return Data.Facebook.Name; }
        set {
            if (Data.Facebook.Name == value) {
                return;
            }
            Data.Facebook.Name = value;
            SetDirty();
        }
    }

    public bool FacebookConnected {
        get { return Data.Facebook.Connected; }
        set {
            if (Data.Facebook.Connected == value) {
                return;
            }
            Data.Facebook.Connected = value;
            SetDirty();
        }
    }

    /// <summary>
    /// Stores a raw long timestamp for when the share bonus was granted; the accessor does not
    /// interpret or convert it.
    /// </summary>
    public long FacebookShareRewardGainedTime {
        get { return Data.Facebook.BonusGainedTime; }
        set {
            if (Data.Facebook.BonusGainedTime == value) {
                return;
            }
            Data.Facebook.BonusGainedTime = value;
            SetDirty();
        }
    }

    public string TwitterId {
        get { return Data.Twitter.Id; }
        set {
            if (Data.Twitter.Id != value) {
                Data.Twitter.Id = value;
                SetDirty();
            }
        }
    }

    public string TwitterName {
        get { return Data.Twitter.Name; }
        set {
            if (Data.Twitter.Name != value) {
                Data.Twitter.Name = value;
                SetDirty();
            }
        }
    }

    public bool TwitterConnected {
        get { return Data.Twitter.Connected; }
        set {
            if (Data.Twitter.Connected == value) {
                return;
            }
            Data.Twitter.Connected = value;
            SetDirty();
        }
    }

    public long TwitterShareRewardGainedTime {
        get { return Data.Twitter.BonusGainedTime; }
        set {
            if (Data.Twitter.BonusGainedTime == value) {
                return;
            }
            Data.Twitter.BonusGainedTime = value;
            SetDirty();
        }
    }

    public string WindowsId {
        get { return Data.Windows.Id; }
        set {
            if (Data.Windows.Id != value) {
                Data.Windows.Id = value;
                SetDirty();
            }
        }
    }

    public string WindowsName {
        get { return Data.Windows.Name; }
        set {
            if (Data.Windows.Name != value) {
                Data.Windows.Name = value;
                SetDirty();
            }
        }
    }

    public bool WindowsConnected {
        get { return Data.Windows.Connected; }
        set {
            if (Data.Windows.Connected == value) {
                return;
            }
            Data.Windows.Connected = value;
            SetDirty();
        }
    }

    public long WindowsShareRewardGainedTime {
        get { return Data.Windows.BonusGainedTime; }
        set {
            if (Data.Windows.BonusGainedTime == value) {
                return;
            }
            Data.Windows.BonusGainedTime = value;
            SetDirty();
        }
    }

    public string EveryplayId {
        get { return Data.Everyplay.Id; }
        set {
            if (Data.Everyplay.Id != value) {
                Data.Everyplay.Id = value;
                SetDirty();
            }
        }
    }

    public string EveryplayName {
        get { return Data.Everyplay.Name; }
        set {
            if (Data.Everyplay.Name != value) {
                Data.Everyplay.Name = value;
                SetDirty();
            }
        }
    }

    public bool EveryplayConnected {
        get { return Data.Everyplay.Connected; }
        set {
            if (Data.Everyplay.Connected != value) {
                Data.Everyplay.Connected = value;
                SetDirty();
            }
        }
    }

    public long EveryplayShareRewardGainedTime {
        get { return Data.Everyplay.BonusGainedTime; }
        set {
            if (Data.Everyplay.BonusGainedTime == value) {
                return;
            }
            Data.Everyplay.BonusGainedTime = value;
            SetDirty();
        }
    }

    public string GameCenterId {
        get { return Data.GameCenter.Id; }
        set {
            if (Data.GameCenter.Id == value) {
                return;
            }
            Data.GameCenter.Id = value;
            SetDirty();
        }
    }

    public string GameCenterName {
        get { return Data.GameCenter.Name; }
        set {
            if (Data.GameCenter.Name == value) {
                return;
            }
            Data.GameCenter.Name = value;
            SetDirty();
        }
    }

    public bool GameCenterConnected {
        get { return Data.GameCenter.Connected; }
        set {
            if (Data.GameCenter.Connected != value) {
                Data.GameCenter.Connected = value;
                SetDirty();
            }
        }
    }

    public long GameCenterShareRewardGainedTime {
        get { return Data.GameCenter.BonusGainedTime; }
        set {
            if (Data.GameCenter.BonusGainedTime == value) {
                return;
            }
            Data.GameCenter.BonusGainedTime = value;
            SetDirty();
        }
    }

    public string GoogleId {
        get { return Data.Google.Id; }
        set {
            if (Data.Google.Id == value) {
                return;
            }
            Data.Google.Id = value;
            SetDirty();
        }
    }

    public string GoogleName {
        get { return Data.Google.Name; }
        set {
            if (Data.Google.Name == value) {
                return;
            }
            Data.Google.Name = value;
            SetDirty();
        }
    }

    public bool GoogleConnected {
        get { return Data.Google.Connected; }
        set {
            if (Data.Google.Connected != value) {
                Data.Google.Connected = value;
                SetDirty();
            }
        }
    }

    public long GoogleShareRewardGainedTime {
        get { return Data.Google.BonusGainedTime; }
        set {
            if (Data.Google.BonusGainedTime == value) {
                return;
            }
            Data.Google.BonusGainedTime = value;
            SetDirty();
        }
    }

    // Amazon
    public string AmazonId {
        // Reads the Amazon SocialData that OnLoaded guarantees, like the other providers above.
        get { return Data.Amazon.Id; }
        set {
            if (Data.Amazon.Id == value) {
                return;
            }
            Data.Amazon.Id = value;
            SetDirty();
        }
    }

    public string AmazonName {
        get { return Data.Amazon.Name; }
        set {
            if (Data.Amazon.Name == value) {
                return;
            }
            Data.Amazon.Name = value;
            SetDirty();
        }
    }

    public bool AmazonConnected {
        get { return Data.Amazon.Connected; }
        set {
            if (Data.Amazon.Connected != value) {
                Data.Amazon.Connected = value;
                SetDirty();
            }
        }
    }

    public long AmazonShareRewardGainedTime {
        get { return Data.Amazon.BonusGainedTime; }
        set {
            if (Data.Amazon.BonusGainedTime == value) {
                return;
            }
            Data.Amazon.BonusGainedTime = value;
            SetDirty();
        }
    }
    //end Amazon

    public string LastStageName {
        // The getter tolerates a missing account by returning null, which OnLoaded relies on when
        // checking for an unset last stage; the setter does not.
        get { return ActiveAccountData != null ? ActiveAccountData.LastStageName : null; }
        set {
            if (ActiveAccountData.LastStageName == value) {
                return;
            }
            ActiveAccountData.LastStageName = value;
            SetDirty();
        }
    }

    public string LastLevelName {
        get { return ActiveAccountData.LastLevelName; }
        set {
            if (ActiveAccountData.LastLevelName == value) {
                return;
            }
            ActiveAccountData.LastLevelName = value;
            SetDirty();
        }
    }

    public CampaignDesc LastCampaign {
        get {
            StageDesc stage = PreviousStageDesc;
            // Falls back to the tutorial campaign when no previous stage is known or the stage has
            // no campaign.
            return stage != null && stage.Campaign != null ? stage.Campaign : CampaignRegistry.Tutorial;
        }
    }
    #endregion

    #region Short form
    public static List<CardData> Cards {
        // Null when there is no active account; OnLoaded iterates this list and so relies on the
        // account created there.
        get { return ActiveAccountData != null ? ActiveAccountData.Cards : null; }
    }

    public static List<string> ViewedCards {
        // Holds card description names; ViewCard and IsCardViewed expect a non-null list, so they
        // need an active account.
        get { return ActiveAccountData != null ? ActiveAccountData.ViewedCards : null; }
    }

    public void AddCard(Card card) {
        // Adds the card's data object itself, so later changes to card.Data, such as SetCharges,
        // change the stored entry.
        ActiveAccountData.Cards.Add(card.Data);
        bool isGate = card.Desc.Gate != null;
        if (isGate) {
            // For a gate card, the gate name to reveal is taken from the card's unlock data, and
            // the event is raised only after SetDirty.
            ActiveAccountData.GateToRevealName = card.Desc.Unlock.Gate.Name;
        }
        SetDirty();
        if (isGate && GateUnlockedEvent != null) {
            GateUnlockedEvent(card.Desc.Gate);
        }
    }

    public void RemoveCard(CardData card) {
        // Removes by the CardData value, so the caller must pass the instance that is stored in
        // the list.
        ActiveAccountData.Cards.Remove(card);
        SetDirty();
    }

    public void SetCharges(Card card, int charges) {
        CardData data = card.Data;
        // Skipping equal values avoids calling SetDirty when nothing changed.
        if (data.Charges == charges) {
            return;
        }
        data.Charges = charges;
        SetDirty();
    }

    public List<ShopItemData> ShopItems {
        get { return ActiveAccountData != null ? ActiveAccountData.ShopItems : null; }
    }

    public List<OfferData> Offers {
        get { return ActiveAccountData.Offers; }
    }

    public static Dictionary<string, AchievementData> AchievementMap {
        // Without an active account this returns a new empty dictionary on every call, so lookups
        // find nothing.
        get { return ActiveAccountData != null ? ActiveAccountData.Achievements : new Dictionary<string, AchievementData>(); }
    }

    public static List<AchievementData> AchievementsAchieved {
        // Filters the map values down to those with Achieved set; the count property below counts
        // that list.
        get { return AchievementMap.FindValues(value => value.Achieved); }
    }

    public static int AchievementsAchievedCount {
        get { return AchievementsAchieved.Count; }
    }

    public static List<AchievementData> AchievementsNotViewed {
        // An achievement counts as unviewed only once achieved; unachieved ones never appear here
        // even if never viewed.
        get { return AchievementMap.FindValues(achievement => achievement.Achieved && !achievement.Viewed); }
    }

    public static int AchievementsNotViewedCount {
        get { return AchievementsNotViewed.Count; }
    }

    public bool IsAchieved(AchievementDesc achievementDesc) {
        // A null description is logged and reported as not achieved instead of throwing.
        if (achievementDesc == null) {
            LogErrorNullRef("Progress", "achievementDesc", this);
            return false;
        }
        AchievementData data = FindAchievementData(achievementDesc);
        return data != null && data.Achieved;
    }

    public List<string> NonConsumablePurchases {
        get { return Data.NonConsumablePurchases; }
    }

    /// <summary>
    /// Builds a new list on every read, keeping registry order and including each campaign with at
    /// least one unlocked stage.
    /// </summary>
    public List<CampaignDesc> UnlockedCampaigns {
        get {
            var items = new List<CampaignDesc>();
            for (int i = 0; i < CampaignRegistry.Items.Count; i++) {
                var campaign = CampaignRegistry.Items[i];

                if (IsCampaignUnlocked(campaign.Name)) {
                    items.Add(campaign);
                }
            }

            return items;
        }
    }
    #endregion

    private void UpdateGold(int value) {
        // Handler for Gold.Changed; it does nothing without an active account or when the stored
        // gold already matches.
        if (ActiveAccountData == null) {
            return;
        }
        if (ActiveAccountData.Gold == value) {
            return;
        }
        int oldGold = ActiveAccountData.Gold;
        // Negative gold is stored as 0.
        value = Mathf.Clamp(value, 0, int.MaxValue);
        ActiveAccountData.Gold = value;
        // SetDirty is called only for a change of at least 100: going from 250 to 300 updates the
        // account without it, while 250 to 400 calls it.
        if (Mathf.Abs(oldGold - ActiveAccountData.Gold) >= 100) {
            SetDirty();
        }
    }

    static public int LevelsCompleted {
        // Counts stages that have any recorded difficulty entry, not individual levels.
        get { return ActiveAccountData.StageDifficulties.Count; }
    }

    static public int ComputeStarsReceived {
        get {
            int stars = 0;

            if (ActiveAccountData != null) {
                // Each stored difficulty is an index starting at 0, so it is raised by one: a
                // stored 2 with 3 stars per level gives 3 × 3 = 9 stars for that stage.
                foreach (KeyValuePair<string, int> item in ActiveAccountData.StageDifficulties) {
                    StageDesc stage = StageRegistry.FindByName(item.Key);
                    // Entries whose stage name is no longer in StageRegistry give no stars.
                    if (stage == null) {
                        continue;
                    }
                    int difficulty = item.Value + 1;
                    stars += difficulty*stage.StarsPerLevel;
                }
            }

            return stars;
        }
    }

    static public int StarsTotal {
        get {
            int starsTotal = 0;

            for (int i = 0; i < StageRegistry.Items.Count; i++) {
                StageDesc stageDesc = StageRegistry.Items[i];
                // The maximum for a stage is its level count times its stars per level, for
                // example 3 levels × 3 stars = 9, matching a fully completed stage above.
                starsTotal += stageDesc.Levels.Length*stageDesc.StarsPerLevel;
            }

            return starsTotal;
        }
    }

    public string StageToCompleteName {
        get { return ActiveAccountData.StageToCompleteName; }
        set {
            // Unlike most setters here, this one stores the name without calling SetDirty.
            if (ActiveAccountData.StageToCompleteName == value) {
                return;
            }
            ActiveAccountData.StageToCompleteName = value;
        }
    }

    public string StageToRevealName {
        get { return ActiveAccountData.StageToRevealName; }
        set {
            if (ActiveAccountData.StageToRevealName == value) {
                return;
            }
            ActiveAccountData.StageToRevealName = value;
        }
    }

    public string GateToRevealName {
        get { return ActiveAccountData.GateToRevealName; }
        // Writes without comparing or calling SetDirty; AddCard sets this same field when a gate
        // card arrives.
        set { ActiveAccountData.GateToRevealName = value; }
    }

    public bool PremiumShopItemPurchased {
        get { return Data.PremiumShopItemPurchased; }
        set {
            if(Data.PremiumShopItemPurchased == value) {
                return;
            }
            Data.PremiumShopItemPurchased = value;
            SetDirty();
        }
    }

    public bool AskedForReview {
        get { return Data.AskedForReview; }
        set {
            if (Data.AskedForReview == value) {
                return;
            }
            Data.AskedForReview = value;
            SetDirty();
        }
    }

    public bool AskedForFacebookLike {
        get { return Data.AskedForFacebookLike; }
        set {
            if(Data.AskedForFacebookLike == value) {
                return;
            }
            Data.AskedForFacebookLike = value;
            SetDirty();
        }
    }

    #region OTHER PLAYER SETTINGS
    public static bool CheckedForInvites {
        // Kept on the root data, not per account, and needs the singleton instance.
        get { return Singleton<GameProgress>.Instance.Data.CheckedForInvites; }
        set {
            if(Singleton<GameProgress>.Instance.Data.CheckedForInvites == value) {
                return;
            }
            Singleton<GameProgress>.Instance.Data.CheckedForInvites = value;
            Singleton<GameProgress>.Instance.SetDirty();
        }
    }
    #endregion

    #region Player Campaign and Map data
    /// <summary>
    /// Plain pass-through to the active account with no change check or SetDirty.
    /// </summary>
    public string LastCampaignName {
        get { return ActiveAccountData.LastCampaignName; }
        set { ActiveAccountData.LastCampaignName = value; }
    }

    public bool IsMapViewed {
        set { ActiveAccountData.IsMapViewed = value; }
        get { return ActiveAccountData.IsMapViewed; }
    }
    #endregion

    #region Unlock helpers
    public void DebugUnlockCampaign(CampaignDesc campaign) {
        // Deactivated stages are skipped along with their levels and rewards.
        for (int i = 0; i < campaign.Stages.Length; i++) {
            StageDesc stage = campaign.Stages[i];
            if (stage.Deactivated) {
                continue;
            }
            Singleton<Campaign>.Instance.UnlockStage(stage);
            for (int j = 0; j < stage.Levels.Length; j++) {
                LevelDesc level = stage.Levels[j];
                // Each level's reward is unlocked, and the last level is moved to the first level
                // of every stage that reward grants, so the pointer ends at the last rewarded
                // stage processed.
                level.Reward.Unlock();
                for (int k = 0; k < level.Reward.Stages.Count; k++) {
                    StageDesc unlockedStage = level.Reward.Stages[k];
                    Singleton<BrimedorUserService>.Instance.SetLastLevel(unlockedStage.Levels[0]);
                }

                // Premium rewards are granted the same way, but only while the premium flag is
                // set.
                if (IsPremium) {
                    level.PremiumReward.Unlock();
                    for (int k = 0; k < level.PremiumReward.Stages.Count; k++) {
                        StageDesc unlockedStage = level.PremiumReward.Stages[k];
                        Singleton<BrimedorUserService>.Instance.SetLastLevel(unlockedStage.Levels[0]);
                    }
                }
            }
        }

        // When a next campaign exists and has stages, its first stage is unlocked last, so the
        // last level ends up at its first level.
        if (campaign.NextCampaign != null && campaign.NextCampaign.Stages.Length > 0) {
            StageDesc stage = campaign.NextCampaign.Stages[0];
            Singleton<Campaign>.Instance.UnlockStage(stage);
            Singleton<BrimedorUserService>.Instance.SetLastLevel(stage.Levels[0]);
        }

        SetDirty();
    }

    public bool IsShopItemBought(ShopItemDesc shopItemDesc) {
        // Items with purchase type None always report not bought, even if their name appears in
        // the purchase list.
        if(shopItemDesc.PurchaseType == PurchaseType.None) {
            return false;
        }
        return Data.NonConsumablePurchases.Contains(shopItemDesc.Name);
    }

    private ShopItemData FindShopItemData(ShopItemDesc shopItem) {
        // Matches by name and gives null for a null item or when there is no active account.
        return shopItem == null || ShopItems == null ? null : ShopItems.Find(item => item.Name == shopItem.Name);
    }

    private CardData FindCardData(CardDesc cardDesc) {
        return cardDesc == null || Cards == null ? null : Cards.Find(item => item.CardDescName == cardDesc.Name);
    }

    public bool IsShopItemUnlocked(ShopItemDesc shopItem) {
        // An item counts as unlocked when the account holds a record for it or when its flags
        // include AlwaysUnlocked.
        bool unlocked = FindShopItemData(shopItem) != null;
        return unlocked || (shopItem.Flags & ShopItemFlag.AlwaysUnlocked) == ShopItemFlag.AlwaysUnlocked;
    }

    public bool IsShopItemViewed(ShopItemDesc shopItem) {
        // Always-unlocked items count as viewed, as they may have no record whose Viewed flag
        // could be set.
        if((shopItem.Flags & ShopItemFlag.AlwaysUnlocked) == ShopItemFlag.AlwaysUnlocked) {
            return true;
        }

        ShopItemData item = FindShopItemData(shopItem);
        if (item != null) {
            return item.Viewed;
        }
        return false;
    }

    public void ViewCard(CardDesc card, bool isViewed = true) {
        ViewCard(card.Name, isViewed);
    }

    /// <summary>
    /// Adding happens only when the name is absent, and List.Remove reports whether something was
    /// removed, so the event and SetDirty follow only a real change.
    /// </summary>
    public void ViewCard(string cardDescName, bool isViewed) {
        bool changed = false;
        if(isViewed && !ViewedCards.Contains(cardDescName)) {
            ViewedCards.Add(cardDescName);
            changed = true;
        }else if(!isViewed) {
            changed |= ViewedCards.Remove(cardDescName);
        }

        if(changed) {
            if (CardViewedChanged != null) {
                CardViewedChanged(cardDescName);
            }
            SetDirty();
        }
    }

    /// <summary>
    /// Sets Viewed to isTagged on each item that has a record; items with no record or already in
    /// that state are skipped without SetDirty.
    /// </summary>
    public void TagShopItems(bool isTagged = true, params ShopItemDesc[] shopItems) {
        for(int i=0; i < shopItems.Length; i++) {
            ShopItemData item = FindShopItemData(shopItems[i]);
            if(item == null || item.Viewed == isTagged) {
                continue;
            }
            item.Viewed = isTagged;
            SetDirty();
        }

    }

    public int CountUnviewedShopItems() {
        int count = 0;
        // Counts records with Viewed false; always-unlocked items without a record are not
        // counted.
        for(int i = 0; i < ShopItems.Count; i++) {
            ShopItemData item = ShopItems[i];
            if (!item.Viewed) {
                count++;
            }
        }
        return count;
    }

    public int CountUnviewedShopItems(ShopItemFlag flags) {
        int count = 0;
        for (int i = 0; i < ShopItems.Count; i++) {
            ShopItemData item = ShopItems[i];
            if (item.Viewed) {
                continue;
            }
            // Records whose name is missing from ShopItemRegistry are logged and skipped rather
            // than counted.
            var shopItemDesc = ShopItemRegistry.FindByName(item.Name);
            if (shopItemDesc == null) {
                Log.WarnNullRef("Progress", "shopItemDesc", this);
                continue;
            }
            if (shopItemDesc.IsAnyFlag(flags)) {
                count++;
            }
        }
        return count;
    }

    public int CountSaleShopItems(ShopItemFlag flags = ShopItemFlag.Undefined) {
        int count = 0;
        // Counts across the shop inventory's item list, not the account's records, and only items
        // that are valid offers.
        List<ShopItemDesc> items = ShopInventory.Instance.Items;
        for(int i = 0; i < items.Count; i++) {
            ShopItemDesc shopItemDesc = items[i];
            if (shopItemDesc == null) {
                Log.WarnNullRef("Progress", "shopItemDesc", this);
                continue;
            }
            if(shopItemDesc.IsAnyFlag(flags) && shopItemDesc.IsValidOffer) {
                count++;
            }
        }
        return count;
    }

    public bool IsCardViewed(CardDesc card, bool log = true) {
        // A card that is viewed by default never needs an entry in ViewedCards; the log parameter
        // is not read.
        bool isViewed = card.IsViewedByDefault;
        if (!isViewed) {
            //The cards can have isViewedByDefault as true
            isViewed = ViewedCards.Contains(card.Name);
        }
        return isViewed;
    }

    public int CountNewCards(CardFlag flags = 0) {
        int count = 0;
        List<CardDesc> items = CardRegistry.Items;
        for (int i = 0; i < items.Count; i++) {
            CardDesc cardDescription = items[i];
            if (cardDescription == null) {
                Log.WarnNullRef("Card.Viewed", "card", this);
                continue;
            }
            // Only registry cards matching the flags and reporting IsNew are counted; null entries
            // are logged and skipped.
            if (cardDescription.IsAnyFlag(flags) && cardDescription.IsNew) {
                count++;
            }
        }
        return count;
    }

    public bool IsStageUnlocked(string stageName) {
        // Without an active account every stage reads as locked.
        return ActiveAccountData != null && ActiveAccountData.UnlockedStageNames.Contains(stageName);
    }

    public bool IsStageUnlocked(StageDesc stage) {
        // A null stage reads as locked, which also ends the walk in GetLastUnlockedStageInCampaign
        // if NextStage yields null.
        return stage != null && IsStageUnlocked(stage.Name);
    }

    /// <summary>
    /// Walks the stages from the campaign's first stage and returns the first one that
    /// is not unlocked yet. If none of the stages are unlocked, the first stage is returned.
    /// </summary>
    public StageDesc GetLastUnlockedStageInCampaign(CampaignDesc campaignDesc) {
        // The loop follows Campaign.NextStage while stages are unlocked, so it returns the first
        // locked stage, or whatever NextStage gives after the last unlocked one.
        StageDesc nextStageDesc = campaignDesc.Stages.FindFirst();

        if (nextStageDesc != null) {
            while (IsStageUnlocked(nextStageDesc)) {
                nextStageDesc = Campaign.Instance.NextStage(nextStageDesc);
            }
        }

        return nextStageDesc;
    }

    public bool IsCampaignUnlocked(string campaignName) {
        // Unknown campaign names are logged and read as locked; null stage entries are logged and
        // skipped, and the first unlocked stage ends the search with true.
        var campaign = CampaignRegistry.Items.FindFirstOrDefault(c => c.Name == campaignName);
        if (campaign != null) {
            for (int i = 0; i < campaign.Stages.Length; i++) {
                StageDesc stageDesc = campaign.Stages[i];
                if (stageDesc != null) {
                    if (IsStageUnlocked(stageDesc.Name)) {
                        return true;
                    }
                } else {
                    LogError("Progress", ErrorCode.StageDescNull, "Found null LevelDesc in " + campaign + ".", campaign.Name, null);
                }
            }
        } else {
            LogError("Progress", ErrorCode.NoCampaign, "Cannot find CampaignDesc with name " + campaignName + ".", campaignName, this);
        }
        return false;
    }

    public void UnlockAllShopItems() {
        for (int i=0; i<ShopItemRegistry.Items.Count; i++) {
            ShopItemDesc shopItem = ShopItemRegistry.Items[i];
            // Each item goes through UnlockShopItem, so items that are already unlocked, including
            // always-unlocked ones, get no new record.
            UnlockShopItem(shopItem);
        }
    }

    public void UnlockShopItem(ShopItemDesc shopItem) {
        // Prevents duplicate records and adds none for always-unlocked items.
        if(IsShopItemUnlocked(shopItem)) {
            return;
        }
        ShopItems.Add(new ShopItemData { Name = shopItem.Name });
        SetDirty();
    }

    public void LockShopItem(ShopItemDesc shopItem) {
        if(!IsShopItemUnlocked(shopItem)) {
            return;
        }
        // Removes every record with the name, so duplicates would all go; this path does not call
        // SetDirty.
        ShopItems.RemoveAll(item => item.Name == shopItem.Name);
    }

    public bool UnlockStage(StageDesc stage) {
        if (stage == null) {
            Log.ErrorNullRef("Progress", "stage is null", this);
            return false;
        }
        string stageName = stage.Name;
        // Returns false for an already unlocked stage and true only when the name was newly added.
        if (ActiveAccountData.UnlockedStageNames.Contains(stageName)) {
            return false;
        }
        ActiveAccountData.UnlockedStageNames.Add(stageName);
        return true;
    }

    /// <summary>
    /// Only used in debug builds or to delete all account data.
    /// </summary>
    public void ResetStageUnlocks() {
        // Clears all unlocks first and then unlocks the first tutorial stage again, leaving a
        // fresh account with exactly that starting point.
        ActiveAccountData.UnlockedStageNames.Clear();

        if (Singleton<CampaignMapPanel>.HasInstance()) {
            Singleton<CampaignMapPanel>.Instance.ResetAllStages();
        }

        CampaignDesc tutorialCampaignDesc = CampaignRegistry.Tutorial;
        StageDesc firstTutorialStageDesc = CampaignRegistry.Tutorial.Stages[0];

        Campaign.Instance.UnlockStage(firstTutorialStageDesc);
        // Moves the player's last level, stage and campaign to the tutorial start, matching the
        // fallback OnLoaded uses.
        ActiveAccountData.LastLevelName = firstTutorialStageDesc.Levels[0].Name;
        ActiveAccountData.LastStageName = firstTutorialStageDesc.Name;
        ActiveAccountData.LastCampaignName = tutorialCampaignDesc.Name;
        // The current stage is updated only when a Stage instance exists.
        if (Stage.HasInstance()) {
            Stage.Instance.Current = firstTutorialStageDesc;
        }
    }

    public void ResetNonConsumablePurchases() {
        Data.NonConsumablePurchases.Clear();
    }
    #endregion

    public int GetDifficulty(StageDesc stage) {
        // Reads the stored difficulty with -1 as the fallback for a stage never completed, then
        // caps it at the last level index: a stored 5 on a 3-level stage gives 2; a null stage
        // also gives -1.
        return stage != null ? Mathf.Min(ActiveAccountData.StageDifficulties.TryGetValue(stage.Name, -1), stage.Levels.Length - 1) : -1;
    }

    private static HighscoreData GetScoreData(global::TrollsModel.LeaderboardId leaderboardId) {
        // Null when there is no active account or no record for this leaderboard.
        return ActiveAccountData == null ? null : ActiveAccountData.Highscores.TryGetValue(leaderboardId, null);
    }

    public static int GetScore(global::TrollsModel.LeaderboardId leaderboardId) {
        HighscoreData score = GetScoreData(leaderboardId);
        int defaultScore = 0;
        // The ValhallaCurrent board starts at 1 rather than 0 when no record exists; SetScore uses
        // the same starting value.
        if (leaderboardId.LeaderboardName == LeaderboardRegistry.ValhallaCurrent.Name) {
            defaultScore = 1;
        }

        int result = score != null ? score.IntScore : defaultScore;
        return result;
    }

    public static void SetScore(global::TrollsModel.LeaderboardId leaderboardId, int score) {
        HighscoreData highScore = GetScoreData(leaderboardId);
        // A missing record is created and added before the comparison, so even a call whose score
        // equals the start value leaves a stored record.
        if (highScore == null) {
            highScore = new HighscoreData();
            if (leaderboardId.LeaderboardName == LeaderboardRegistry.ValhallaCurrent.Name) {
                highScore.IntScore = 1;
            }
            ActiveAccountData.Highscores.Add(leaderboardId, highScore);
        }
        if (highScore.IntScore == score) {
            return;
        }

        highScore.IntScore = score;
        Singleton<GameProgress>.Instance.SetDirty();
    }

    public void SetDifficulty(StageDesc stage, int difficulty) {
        int currentDifficulty = GetDifficulty(stage);
        // Difficulty only ever rises: setting 1 after 2 was recorded leaves 2.
        if (difficulty > currentDifficulty) {
            ActiveAccountData.StageDifficulties[stage.Name] = difficulty;
        }
    }

    #region Horde
    public int GetHordeRound(EndlessLevelDesc hordeDesc) {
        if (hordeDesc == null) {
            // Null descriptions and missing records both read as round 0.
            return 0;
        }
        HordeData data = GetHordeData(hordeDesc);
        return data != null ? data.Round : 0;
    }

    public int GetHordeMaxRound(EndlessLevelDesc hordeDesc) {
        HordeData data = GetHordeData(hordeDesc);
        return data != null ? data.MaxRound : 0;
    }

    public HordeData GetHordeData(EndlessLevelDesc hordeDesc) {
        if (hordeDesc == null) {
            return null;
        }
        HordeData result;
        // Horde records are keyed by the level description's name.
        return ActiveAccountData.HordeStages.TryGetValue(hordeDesc.Name, out result) ? result : null;
    }

    public void SetHordeData(EndlessLevelDesc hordeDesc, int round, int power) {
        if (hordeDesc == null) {
            return;
        }
        // Negative rounds are stored as 0.
        round = Mathf.Clamp(round, 0, int.MaxValue);

        HordeData data;
        if (ActiveAccountData.HordeStages.ContainsKey(hordeDesc.Name)) {
            data = ActiveAccountData.HordeStages[hordeDesc.Name];
        } else {
            data = new HordeData();
            ActiveAccountData.HordeStages[hordeDesc.Name] = data;
        }

        // MaxRound only rises, so resetting the round to 0 keeps the best round reached.
        if (round > data.MaxRound) {
            data.MaxRound = round;
        }
        data.Round = round;
        data.HordePower = power;
        // Every call draws a fresh seed in the range 0 to int.MaxValue − 1, so saving the same
        // round twice still changes the seed.
        data.Seed = UnityEngine.Random.Range(0, int.MaxValue);

        SetDirty();

        if (HordeRoundChangedEvent != null) {
            HordeRoundChangedEvent(hordeDesc, round);
        }
    }
    #endregion

    public void ClearCards() {
        ActiveAccountData.Cards.Clear();
        SetDirty();
    }

    public void DebugReset() {
        LogWarn("Progress", "Cleared GameProgress.", null);
        // Resets everything, including the premium flag, then calls SetDirty and raises Reset.
        ResetGame();

        SetDirty();

        if (Reset != null) {
            Reset();
        }
    }

    public void PremiumReset() {
        LogWarn("Progress", "Cleared GameProgress.", null);
        // The premium flag is read before the reset and restored after it, so only premium status
        // survives.
        bool wasPremium = IsPremium;
        ResetGame();
        IsPremium = wasPremium;

        SetDirty();

        if (Reset != null) {
            Reset();
        }
    }

    private void ResetGame() {
        // These values live on the account or social records that are rebuilt below, so they are
        // read first.
        string playerId = PlayerId;
        string playerName = PlayerName;
        string gamecenterId = GameCenterId;
        string facebookId = FacebookId;
        string twitterId = TwitterId;

        // One fresh account at index 0 must exist before the reset helpers run, because they write
        // through ActiveAccountData.
        Data.Accounts.Clear();
        Data.Accounts.Add(new AccountData());
        Data.AccountIndex = 0;
        Gold.UpdateValueAndApparentImmediate(0);
        ResetStageUnlocks();
        ResetShopItemUnlocks();
        ResetNonConsumablePurchases();

        // The player id and name are written back onto the new account.
        PlayerId = playerId;
        PlayerName = playerName;
        GameCenterId = gamecenterId;
        FacebookId = facebookId;
        TwitterId = twitterId;

        PremiumShopItemPurchased = false;
        AskedForReview = false;
        Data.Facebook = new SocialData();
        Data.Twitter = new SocialData();
        Data.Everyplay = new SocialData();
        Data.GameCenter = new SocialData();
        Data.Windows = new SocialData();
        Data.Google = new SocialData();
        Data.Amazon = new SocialData();
    }

    public void UnlockAllStages() {
        // Delegates to Campaign, whose method name says multiplayer stages are left out.
        Campaign.Instance.UnlockAllStagesExceptMultiplayer();
    }

    #region Achievements
    public float GetAchievementProgress(string achievementName) {
        // Null or empty names are logged and give 0; an unknown name also gives 0.
        if (string.IsNullOrEmpty(achievementName)) {
            Log.ErrorNullRef("Progress", "achievementName", this);
            return 0;
        }
        AchievementData data = ActiveAccountData.Achievements.TryGetValue(achievementName);
        return data != null ? data.PercentComplete : 0;
    }

    public bool SetAchievementProgress(AchievementDesc achievement, float percent) {
        // A missing record is created and put into the map; otherwise the previous progress is
        // kept for the comparison below.
        AchievementData newData = FindAchievementData(achievement);
        float newPercent = 0;

        if (newData == null) {
            newData = new AchievementData {Name = achievement.Name};
            AchievementMap[achievement.Name] = newData;
        } else {
            newPercent = newData.Progress;
        }
        newData.Progress = percent;

        // True only when this call crosses the threshold: going from 0.6 to 1 gives true, while
        // setting 1 again gives false.
        return newPercent < 1 && percent >= 1;
    }
    #endregion

    public bool IsStageCompleted(StageDesc stage) {
        // A stage counts as completed once any difficulty has been recorded for it.
        return GetDifficulty(stage) >= 0;
    }

    public bool IsLevelCompleted(LevelDesc level) {
        // A level is completed when the stage difficulty reaches its position: difficulty 1 marks
        // levels 0 and 1 completed, and a level not found in its stage's array reads as not
        // completed.
        int index = Array.IndexOf(level.Stage.Levels, level);
        return index >= 0 && (GetDifficulty(level.Stage) >= index);
    }

    public void ResetShopItemUnlocks() {
        ActiveAccountData.ShopItems.Clear();
        SetDirty();
    }

    public void VikingKilled(VikingDesc desc) {
        string vikingName = desc.Name;
        // The kill count starts at 0 for a name never seen and rises by one each call.
        int count = CurrentAccountData.VikingKillCounts.TryGetValue(vikingName, 0);
        CurrentAccountData.VikingKillCounts[vikingName] = count + 1;

        // Only names starting with "Boss" are checked; the normal and hard chains are separate, so
        // one kill can report at most one achievement from each.
        if (vikingName.StartsWith("Boss")) {
            if (desc == VikingRegistry.BossThor_Normal) Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.BossThorKilled, 1);
            else if (desc == VikingRegistry.BossGimp_Normal) Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.BossEricKilled, 1);
            else if (desc == VikingRegistry.BossOdin_Normal) Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.BossOdinKilled, 1);

            if (desc == VikingRegistry.BossThor_Hard) Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.BossThorKilledHard, 1);
            else if (desc == VikingRegistry.BossGimp_Hard) Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.BossEricKilledHard, 1);
            else if (desc == VikingRegistry.BossOdin_Hard) Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.BossOdinKilledHard, 1);
        }
    }

    public static bool IsScriptedEventCompleted(ScriptedLevel scriptedLevel) {
        return ActiveAccountData.ScriptedEventsCompleted.Contains(scriptedLevel.Name);
    }

    public static void SetScriptedEventCompleted(ScriptedLevel scriptedLevel) {
        List<string> list = ActiveAccountData.ScriptedEventsCompleted;
        // The name is added once; repeated completions leave the list unchanged.
        if (!list.Contains(scriptedLevel.Name)) {
            list.Add(scriptedLevel.Name);
        }
    }

    public void OpenGate(GateDesc current) {
        if (GateOpenedEvent != null) {
            GateOpenedEvent(current);
        }
    }

    public TimeSpan TimeRemaining(OfferData offerData) {
        if(offerData == null) {
            return TimeSpan.FromMinutes(30); // Without offer data, report half an hour remaining
        }
        // The start is read as ticks and Duration as seconds; the result is negative once the end
        // has passed, for example 120 seconds after a 60-second offer ends it is −60 seconds.
        var _start = new DateTime(offerData.TimeStarted);
        var _duration = new TimeSpan(0, 0, 0, offerData.Duration);
        var _end = _start.Add(_duration);
        var now = DateTime.Now;

        return _end.Subtract(now);
    }

    public TimeSpan TimeRemaining(ShopItemDesc shopItemDesc) {
        ShopOfferDesc desc = shopItemDesc.ValidOffer;
        OfferData offerData = desc != null ? desc.OfferData : null;
        // No valid offer gives zero remaining time, which IsOfferTimeStillActive reads as
        // inactive.
        return offerData != null ? TimeRemaining(offerData) : new TimeSpan(0);
    }

    public bool IsOfferTimeStillActive(OfferData offer) {
        // Only a strictly positive remaining time counts as active.
        return TimeRemaining(offer).Ticks > 0;
    }

    public bool AddSelectedCard(CardDesc desc) {
        // True only when the name was newly added; duplicates, a null description or no active
        // account give false.
        if (ActiveAccountData != null && desc != null && !ActiveAccountData.SelectedCards.Contains(desc.Name)) {
            ActiveAccountData.SelectedCards.Add(desc.Name);
            return true;
        }
        return false;
    }

    public bool RemoveSelectedCard(CardDesc desc) {
        return ActiveAccountData != null && desc != null && ActiveAccountData.SelectedCards.Remove(desc.Name);
    }

    public List<CardDesc> FindSelectedCards(CardFlag flag) {
        List<CardDesc> cards = new List<CardDesc>();
        List<string> names = ActiveAccountData.SelectedCards;
        for(int i = 0; i < names.Count; i++) {
            string name = names[i];
            CardDesc desc = CardRegistry.FindByName(name);
            // A card is kept only when it has every bit of the flag; a flag of 0 keeps every card
            // found in the registry, and names missing from it are skipped.
            if (desc != null && (desc.Flags & flag) == flag) {
                cards.Add(desc);
            }
        }
        return cards;
    }

    protected override bool MergeCurrentDataWith(GameProgressData localData) {
        // A merge that changed the save seeds the counter again, so the next gold change starts
        // from the merged gold.
        bool changed = Data.MergeWith(localData);
        if (changed) {
            SeedGold();
        }
        return changed;
    }

    public void ResetHorde(EndlessLevelDesc endlessLevel) {
        // Round and power go to 0 with a new seed, while MaxRound is kept by SetHordeData.
        SetHordeData(endlessLevel, 0, 0);
        if(EndlessReset!=null) EndlessReset(endlessLevel);
    }

    public AchievementData FindAchievementData(AchievementDesc achievementDesc) {
        if (achievementDesc == null) {
            LogErrorNullRef("Progress", "achievementDesc", this);
            return null;
        }
        AchievementData achievementData;
        // Looks up by description name in AchievementMap, which is empty without an active
        // account.
        if (AchievementMap.TryGetValue(achievementDesc.Name, out achievementData)) {
            return achievementData;
        }
        return null;
    }

    public void MarkAchievementAsViewed(AchievementDesc currentAchievement) {
        AchievementData achievementData = FindAchievementData(currentAchievement);
        // Unknown achievements are ignored without calling SetDirty.
        if (achievementData != null) {
            achievementData.View();
            SetDirty();
        }
    }

    #region Level
    public static void IncreaseAttempts(LevelDesc level) {
        // The first attempt creates a record with 1; later attempts increment it in place.
        LevelData data = Singleton<GameProgress>.Instance.CurrentAccountData.Levels.TryGetValue(level.Name);
        if (data != null) {
            data.Attempts++;
        } else {
            Singleton<GameProgress>.Instance.CurrentAccountData.Levels[level.Name] = new LevelData { Attempts = 1 };
        }
        Singleton<GameProgress>.Instance.SetDirty();
    }

    public static int GetAttempts(LevelDesc level) {
        LevelData data = Singleton<GameProgress>.Instance.CurrentAccountData.Levels.TryGetValue(level.Name);
        // Levels with no record report 0 attempts.
        return data != null ? data.Attempts : 0;
    }
    #endregion

    #region Quest
    public static void SetQuestData(QuestDesc quest, float progress, bool isRewardGiven) {
        // Progress of 0 or less marks a new quest; completion is decided against the old stored
        // progress before it is overwritten.
        bool isNewQuest = progress <= 0;
        bool isQuestDone = (ActiveAccountData.Quest.Progress < 1 && progress >= 1);
        ActiveAccountData.Quest.Name = quest != null ? quest.Name : null;
        ActiveAccountData.Quest.Stages = quest != null ? quest.StageNames : new List<string>();
        ActiveAccountData.Quest.Card = quest != null ? quest.CardName : null;
        ActiveAccountData.Quest.Viking = quest != null ? quest.VikingName : null;
        // Stored progress is kept in 0..1, so a call with 1.2 stores 1 and a later call with 1 no
        // longer counts as a new completion.
        ActiveAccountData.Quest.Progress = Mathf.Clamp01(progress);
        ActiveAccountData.Quest.IsRewardGiven = isRewardGiven;
        if (isNewQuest) {
            ActiveAccountData.Quest.CreatedTime = System.DateTime.Now.Ticks;
        }
        // A quest enters the log once, on the call that moves progress from below 1 to 1 or more.
        if (isQuestDone) {
            Log.Info("GameProgress", "Quest added to Quest Log.", null);
            ActiveAccountData.Quest.CompletedTime = System.DateTime.Now.Ticks;
            ActiveAccountData.QuestLog.Add(ActiveAccountData.Quest);
        }
        Singleton<GameProgress>.Instance.SetDirty();
    }

    public static float QuestProgress {
        get { return QuestData.Progress; }
    }

    public static QuestData QuestData {
        get { return ActiveAccountData.Quest; }
    }

    public static QuestDesc Quest {
        get {
            // An empty stored name gives null; otherwise the name is looked up in QuestRegistry,
            // which may also yield null.
            if (string.IsNullOrEmpty(QuestData.Name)) {
                Log.Info("Quest", "is null", null);
                return null;
            }
            Log.Info("Quest", "Finding Quest by name: " + QuestData.Name, QuestRegistry.FindByName(QuestData.Name));
            return QuestRegistry.FindByName(QuestData.Name);
        }
    }

    public static List<StageDesc> QuestStages {
        get { return StageRegistry.FindByNames(QuestData.Stages); }
    }

    public static DateTime QuestCreatedTime {
        // Stored as DateTime ticks, so an unset value reads as DateTime's minimum.
        get { return new DateTime(QuestData.CreatedTime); }
        set { QuestData.CreatedTime = value.Ticks; }
    }

    public static string QuestCardName {
        get { return QuestData.Card; }
    }

    public static string QuestVikingName {
        get { return QuestData.Viking; }
    }

    public static DateTime QuestCompletedTime {
        get { return new DateTime(QuestData.CompletedTime); }
        set { QuestData.CompletedTime = value.Ticks; }
    }

    public static bool QuestRewardClaimed {
        get { return QuestData.IsRewardGiven; }
    }

    public bool QuestUnlocked {
        // Reads false without an active account, while the setter expects one.
        get { return ActiveAccountData != null && ActiveAccountData.QuestUnlocked; }
        set {
            if (ActiveAccountData.QuestUnlocked == value) {
                return;
            }
            ActiveAccountData.QuestUnlocked = value;
            SetDirty();
        }
    }

    public static bool QuestCompleted {
        // Complete means stored progress of at least 1, the same threshold SetQuestData uses.
        get { return QuestProgress >= 1; }
    }
    #endregion Quest

    #region Properties
    public string ClientVersion {
        get { return Data.ClientVersion; }
        set { Data.ClientVersion = value; }
    }
    #endregion Properties

    public OfferData FindOffer(OfferDesc offerDesc) {
        // A linear search by name in the active account's offers, giving null when none matches.
        for(int i = 0; i < Offers.Count; i++) {
            OfferData data = Offers[i];
            if(data.Name == offerDesc.Name) {
                return data;
            }
        }
        return null;
    }

}
