/*
 * Drives the level preview dialog shown before a stage. Open draws the banner plus either the
 * regular or the horde preview from the Stage singleton, then opens the dialog. Close and the play
 * path shut the dialog and switch the splash FSM off. The play button may first pass through ad
 * prompts, and reset asks for confirmation before clearing horde progress. Horde round changes and
 * localization changes redraw the layout, and in the editor a scene named LevelPreview reopens the
 * dialog by itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelPreviewPanel : Singleton<LevelPreviewPanel>
{
	[SerializeField]
	private DialogPanel dialogPanel;
	[SerializeField]
	private LevelBanner banner;
	[SerializeField]
	private RegularLevelPreview regularLevel;
	[SerializeField]
	private HordeLevelPreview hordeLevel;
	[SerializeField]
	private StageDesc firstSelectUnitStage;
	public StageDesc FirstSelectUnitStage
	{
		get
		{
			return this.firstSelectUnitStage;
		}
	}
	public StageDesc StageDesc
	{
		get
		{
			return (!Stage.HasInstance()) ? null : Stage.Instance.Current;
		}
	}
	public LevelDesc LevelDesc
	{
		get
		{
			return (!Stage.HasInstance()) ? null : Stage.Instance.Level;
		}
	}
	protected override void Initialize()
	{
		base.Initialize();
		// Entering the preview resets the difficulty to 0 when a stage is current.
		if (Stage.HasInstance() && Stage.Instance.Current != null)
		{
			Stage.Instance.Difficulty = 0;
		}
		// Added here and removed in Shutdown, so horde round changes redraw the panel.
		GameProgress.HordeRoundChangedEvent += this.OnHordeRoundChanged;
	}
	private void OnHordeRoundChanged(EndlessLevelDesc desc, int i)
	{
		this.UpdateLayout();
	}
	protected override void Shutdown()
	{
		base.Shutdown();
		GameProgress.HordeRoundChangedEvent -= this.OnHordeRoundChanged;
	}
	public IEnumerator Start()
	{
		// Waits frame by frame until game progress exists and has loaded before the editor
		// auto-open.
		while (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded)
		{
			yield return null;
		}
		if (Application.isEditor && Application.loadedLevelName == "LevelPreview")
		{
			yield return new WaitForSeconds(1f);
			this.Open(Vector3.zero);
		}
		yield break;
	}
	public void OnLocalize()
	{
		// Localization changes redraw only while the panel object is active.
		if (base.gameObject.activeSelf)
		{
			this.UpdateLayout();
		}
	}
	public void OnDifficultyClick()
	{
		UIToggle current = UIToggle.current;
		bool value = current.value;
		// Toggle on means hard (1) and off means normal (0); the banner is then redrawn for that
		// difficulty.
		Stage.Instance.Difficulty = ((!value) ? 0 : 1);
		this.regularLevel.UpdateDifficulty(value);
		if (this.StageDesc != null)
		{
			string title = LocalizationExt.Get("Level." + this.StageDesc.Name + ".Title");
			this.banner.UpdateLayout(title, Stage.Instance.IsHorde, Stage.Instance.Difficulty, Stage.Instance.DifficultyCompleted, Stage.Instance.MaxStarsPossible);
		}
	}
	public void OnPlayClick()
	{
		// Ads are considered only until the first select-unit stage is completed, and only when an
		// ad service exists. Otherwise play starts directly.
		if (!Singleton<GameProgress>.Instance.IsStageCompleted(this.FirstSelectUnitStage) && Singleton<AdService>.HasInstance())
		{
			this.ShowAdsOrStartPlaying();
		}
		else
		{
			this.CloseDialogAndStartPlay();
		}
	}
	private void CloseDialogAndStartPlay()
	{
		this.dialogPanel.Close(new EventDelegate.Callback(this.TurnOffAnPlay));
	}
	private void ShowAdsOrStartPlaying()
	{
		if (Singleton<AdService>.Instance.IsAdsEnabled)
		{
			// Forces a video when the attempt count is divisible by 3 (0, 3, 6 and so on) and
			// premium was not bought. Any other attempt only prompts.
			if (Singleton<AdService>.Instance.ForcedVideoShowAttempts % 3 == 0 && !Singleton<GameProgress>.Instance.PremiumShopItemPurchased)
			{
				Singleton<AdService>.Instance.ForceWatchVideoAd(new Action(this.CloseDialogAndStartPlay));
			}
			else
			{
				// Accepting the prompt leads to ShowAdsEndlesslyOrStartPlaying, and declining
				// starts play.
				Singleton<AdService>.Instance.PromptToWatchVideoAd(new Action(this.ShowAdsEndlesslyOrStartPlaying), new Action(this.CloseDialogAndStartPlay), "FightButton", "Ads.ShowAdPrompt.Title", "Ads.ShowAdPrompt.Description");
			}
		}
		else
		{
			Analytics.LogEvent("AdVideoNotPrompted");
			this.CloseDialogAndStartPlay();
		}
	}
	private void ShowAdsEndlesslyOrStartPlaying()
	{
		if (Singleton<AdService>.Instance.IsAdsEnabled)
		{
			// Accepting prompts again, so videos keep coming until the player declines or ads are
			// disabled.
			Singleton<AdService>.Instance.PromptToWatchVideoAd(new Action(this.ShowAdsEndlesslyOrStartPlaying), new Action(this.CloseDialogAndStartPlay), null, "Ads.ShowAdPromptAgain.Title", "Ads.ShowAdPromptAgain.Description");
		}
		else
		{
			Analytics.LogEvent("AdVideoNotPrompted");
			this.CloseDialogAndStartPlay();
		}
	}
	public void OnResetLevel()
	{
		Singleton<PopupService>.Instance.ShowDialogPopupLocalized(LocalizationExt.Get("Popup.ResetHordeLevel.Title"), LocalizationExt.Get("Popup.ResetHordeLevel.Description"), SystemDialogService.Reset, delegate
		{
			this.Callback();
		}, SystemDialogService.Cancel, delegate
		{
			DialogPopup.CloseDialog();
		});
	}
	private void Callback()
	{
		Singleton<GameProgress>.Instance.ResetHorde(Stage.Instance.Current.EndlessLevel);
		// Sets the player's score on the current Valhalla board to 1 and redraws the horde
		// preview.
		LeaderboardService.Get(TrollsModel.LeaderboardId.ValhallaCurrent, true).MyScore = 1;
		this.hordeLevel.UpdateLayout(Stage.Instance.Current.Name);
		DialogPopup.CloseDialog();
	}
	private void UpdateLayout()
	{
		// Nothing is drawn without a current stage and level.
		if (this.StageDesc == null)
		{
			return;
		}
		LevelDesc level = Stage.Instance.Level;
		if (level == null)
		{
			return;
		}
		string title = LocalizationExt.Get("Level." + this.StageDesc.Name + ".Title");
		bool isHorde = this.StageDesc.IsHorde;
		this.banner.UpdateLayout(title, isHorde, Stage.Instance.Difficulty, Stage.Instance.DifficultyCompleted, Stage.Instance.MaxStarsPossible);
		// Only one of the two previews is visible at a time.
		this.regularLevel.Toggle(!isHorde);
		this.hordeLevel.Toggle(isHorde);
		if (!isHorde)
		{
			this.regularLevel.UpdateLayout(level, this.StageDesc.Name);
		}
		else
		{
			this.hordeLevel.UpdateLayout(this.StageDesc.Name);
		}
	}
	public void Open(Vector3 position)
	{
		this.UpdateLayout();
		// The layout is drawn before the dialog opens, and TurnOff is handed to the dialog as its
		// callback.
		this.dialogPanel.Open(position, new EventDelegate.Callback(this.TurnOff));
	}
	public void Close()
	{
		this.dialogPanel.Close(new EventDelegate.Callback(this.TurnOff));
	}
	private void TurnOff()
	{
		if (Singleton<MainGUIFSM>.HasInstance())
		{
			Singleton<MainGUIFSM>.Instance.Go("SplashFSM", "Off");
		}
		// In the editor's LevelPreview scene, closing reopens the dialog after one second.
		if (Application.isEditor && Application.loadedLevelName == "LevelPreview")
		{
			base.StartCoroutine(this.WaitAndLoadAgain());
		}
	}
	private void TurnOffAnPlay()
	{
		if (Singleton<MainGUIFSM>.HasInstance())
		{
			Singleton<MainGUIFSM>.Instance.Go("SplashFSM", "Off");
		}
		// Play starts as a coroutine on the Stage instance instead of on this panel.
		Stage.Instance.StartCoroutine(Stage.Instance.FadeAndPlay(false));
	}
	private IEnumerator WaitAndLoadAgain()
	{
		yield return new WaitForSeconds(1f);
		this.Open(Vector3.zero);
		yield break;
	}
}
