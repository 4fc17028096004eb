/*
 * Regular-stage half of the level preview. It shows the localized description, rebuilds the
 * objectives list and resets the normal and hard toggles. Hard appears only when the stage allows
 * a difficulty above 0, and each reset selects normal. UpdateDifficulty dims the inactive option's
 * label and hides its button and glow.
 */
using System;
using UnityEngine;

[Serializable]
public class RegularLevelPreview
{
	[SerializeField]
	private GameObject content;
	[SerializeField]
	private UILabel backgroundLabel;
	[SerializeField]
	private GameObject backgroundContent;
	[SerializeField]
	private LevelObjectivesGUI objectives;
	[SerializeField]
	private GameObject difficultyContent;
	[SerializeField]
	private RegularLevelPreview.LevelDifficulty normalDifficulty;
	[SerializeField]
	private RegularLevelPreview.LevelDifficulty hardDifficulty;
	public GameObject Content
	{
		get
		{
			return this.content;
		}
		set
		{
			this.content = value;
		}
	}
	public void Toggle(bool toggle)
	{
		NGUITools.SetActive(this.Content, toggle);
	}
	public void UpdateLayout(LevelDesc level, string stageName)
	{
		this.backgroundLabel.text = LocalizationExt.Get("Level." + stageName + ".Description");
		// An empty localized description hides the background block.
		NGUITools.SetActive(this.backgroundContent, !string.IsNullOrEmpty(this.backgroundLabel.text));
		this.objectives.UpdateLayout(level.Objectives);
		this.UpdateDifficultyToggle();
	}
	public void UpdateDifficultyToggle()
	{
		if (!Stage.HasInstance())
		{
			return;
		}
		// A MaxDifficultyToPlay above 0 unlocks hard.
		bool canPlayHard = Stage.Instance.MaxDifficultyToPlay > 0;
		this.normalDifficulty.Toggle(true);
		// Each redraw selects normal and clears hard, whatever was chosen before.
		this.normalDifficulty.Value = true;
		this.hardDifficulty.Toggle(canPlayHard);
		this.hardDifficulty.Value = false;
		this.UpdateDifficulty(false);
		// The whole difficulty selector is hidden while hard is locked.
		NGUITools.SetActive(this.difficultyContent, canPlayHard);
	}
	public void UpdateDifficulty(bool isHardActive)
	{
		this.normalDifficulty.UpdateLayout(!isHardActive);
		this.hardDifficulty.UpdateLayout(isHardActive);
	}
	/// <summary>
	/// One difficulty option, made of its toggle, label, button and optional glow.
	/// </summary>
	[Serializable]
	public class LevelDifficulty
	{
		[SerializeField]
		private UIToggle toggle;
		[SerializeField]
		private UILabel label;
		[SerializeField]
		private GameObject button;
		[SerializeField]
		private UIWidget glow;
		public bool Value
		{
			get
			{
				return this.toggle.value;
			}
			set
			{
				this.toggle.value = value;
			}
		}
		public void Toggle(bool isActive)
		{
			NGUITools.SetActive(this.toggle.gameObject, isActive);
		}
		public void UpdateLayout(bool show)
		{
			// An inactive option shows its label at half alpha and an active one at full alpha.
			this.label.alpha = ((!show) ? 0.5f : 1f);
			NGUITools.SetActive(this.button.gameObject, show);
			// The glow is optional and skipped when unassigned.
			if (this.glow != null)
			{
				NGUITools.SetActive(this.glow.gameObject, show);
			}
		}
	}
}
