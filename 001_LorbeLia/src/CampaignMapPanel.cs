/*
 * Drives the campaign map's stage buttons: it tracks which button is selected and expanded, keeps
 * the CenterOnLevel target on the last played or newly unlocked stage, and highlights stages as
 * Campaign unlocks them. InitializeService hooks the unlock and level-end events and Shutdown
 * removes them. OnEnable refreshes the centering only after initialization. Stages are looked up
 * in the serialized stages list, either by asset name or by StageDesc reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CenterOnLevel))]
public class CampaignMapPanel : MapTutorialButton<CampaignMapPanel>
{
	[SerializeField] private CenterOnLevel centerOnLevel;
	[SerializeField] private GameObject highlight;
	[SerializeField] private GameObject unlockEffect;
	[SerializeField] [Audio] string unlockAudio;
	/// <summary>
	/// Set by InitializeService; OnEnable refreshes nothing until then.
	/// </summary>
	private bool started;
	[SerializeField] private List<StageButton> stages = new List<StageButton>();
	[SerializeField] private Transform userParent;
	public static event System.Action<StageDesc> StageHighligted;
	public Transform UserParent
	{
		get { return userParent; }
	}
	[System.NonSerialized] private StageButton currentSelected;
	public StageButton CurrentSelected
	{
		get
		{
			return currentSelected;
		}
		// Contracts the old selection first, and assigning the already selected button deselects
		// it. So selecting A twice leaves null, while selecting A then B contracts A and expands
		// B.
		set
		{
			if(currentSelected != null)
			{
				currentSelected.ContractUsers();
			}
			if(currentSelected == value)
			{
				currentSelected = null;
				return;
			}
			currentSelected = value;
			if(currentSelected != null)
			{
				currentSelected.ExpandUsers();
			}
		}
	}
	public StageButton FindStage(string stageName)
	{
		// Matches by StageDesc asset name, skipping null entries, and returns null when nothing
		// matches.
		return stages.FindFirstOrDefault(stage => stage != null && stage.StageDesc != null && stage.StageDesc.name == stageName);
	}

	public StageButton FindStageButtonForUser(User user)
	{
		if (user == null)
		{
			Log.ErrorNullRef("Map", "User");
			return null;
		}
		if (user.MegaUser == null)
		{
			return null;
		}
		return FindStage(user.MegaUser.LastSinglePlayerStageName);
	}

	protected override void InitializeService()
	{
		started = true;
		// Each handler is removed before it is added, so repeated initialization never registers
		// it twice.
		Campaign.StageUnlocked -= OnStageUnlocked;
		Campaign.StageUnlocked += OnStageUnlocked;
		Campaign.StageUnlocked -= UpdateStage;
		Campaign.StageUnlocked += UpdateStage;
		Stage.LevelEndedEvent -= OnLevelEnded;
		Stage.LevelEndedEvent += OnLevelEnded;
		UpdateLayout();
	}

	protected override void Shutdown()
	{
		base.Shutdown();
		Campaign.StageUnlocked -= OnStageUnlocked;
		Campaign.StageUnlocked -= UpdateStage;
		Stage.LevelEndedEvent -= OnLevelEnded;
	}

	private void OnLevelEnded(LevelDesc desc, LevelEndType end)
	{
		switch (end)
		{
		case LevelEndType.Defeat:
			break;
		case LevelEndType.Surrender:
			break;
		// Only a victory refreshes the stage's button.
		case LevelEndType.Victory:
			UpdateStage(desc.Stage);
			break;
		default:
			break;
		}
	}

	private void UpdateStage(StageDesc stageDesc)
	{
		StageButton button = stages.FindFirstOrDefault(bu => bu.StageDesc == stageDesc);
		if (button != null)
		{
			button.UpdateLayout();
		}
	}

	public void OnEnable()
	{
		// Returns early while the loaded scene is named Map.
		if(Application.loadedLevelName == "Map")
		{
			return;
		}
		if(started == true)
		{
			if(Singleton<GameProgress>.Instance.IsMapViewed == false)
			{
				Singleton<GameProgress>.Instance.IsMapViewed = true;
			}
			UpdateLayout();
		}
	}

	public void OnShopUnlockLevelAfter()
	{
		OnStageUnlocked(StageRegistry.Forest_6);
	}

	private void OnStageUnlocked(StageDesc stageDesc)
	{
		UnlockStage(stageDesc, stages);
	}

	private void UnlockStage(StageDesc stageDesc, List<StageButton> buttons)
	{
		// Acts only on the first button whose StageDesc matches: that button becomes the centering
		// target and is highlighted and refreshed.
		for(int i = 0; i < buttons.Count; i++)
		{
			StageButton el = buttons[i];
			if(el.StageDesc != stageDesc)
			{
				continue;
			}
			centerOnLevel.centeredObject = el.gameObject;
			HighlightStage(el);
			el.UpdateLayout();
			break;
		}
	}

	public void UpdateLayout()
	{
		StageButton activeStageButton = FindStage(Singleton<GameProgress>.Instance.LastStageName);
		// Clears the centering target when the last stage name matches no button.
		centerOnLevel.centeredObject = activeStageButton != null ? activeStageButton.gameObject : null;
	}

	public void HighlightStage(StageButton button)
	{
		button.ParentTo(highlight);
		// The event carries the button's StageDesc and is raised only if it has subscribers.
		if (StageHighligted != null)
		{
			StageHighligted(button.StageDesc);
		}
	}

	/// <summary>
	/// A click on the map away from every stage button clears the selection.
	/// </summary>
	public void OnWorldClick(Vector2 position)
	{
		CurrentSelected = null;
	}
	
	public void ToggleUnlockEffect(StageButton button, bool toggle)
	{
		if(unlockEffect != null)
		{
			if(button != null)
			{
				button.ParentTo(unlockEffect);
			}
			if(toggle == false)
			{
				NGUITools.SetActive(unlockEffect, false);
			}
			else
			{
				StartCoroutine(WaitAndToggleOn());
			}
		}
		// The unlock sound plays whenever toggle is true, even with no unlockEffect assigned.
		if(toggle == true)
		{
			Singleton<Sound>.Instance.Play(unlockAudio);
		}
	}

	private IEnumerator WaitAndToggleOn()
	{
		// Waits two frames before activating the effect.
		yield return null;
		yield return null;
		NGUITools.SetActive(unlockEffect, true);
	}

	public void ResetAllStages()
	{
		for(int i = 0; i < stages.Count; i++)
		{
			StageButton el = stages[i];
			el.UpdateLayout();
		}
	}
}
