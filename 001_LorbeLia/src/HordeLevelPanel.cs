/*
 * Draws the horde level panel, where a level number, a shield and a row of gems are derived from a
 * round through HordeStage.Level and HordeStage.GemCount. Event handlers call UpdateLayout for a
 * still view. The victory, defeat and reset handlers then start timed coroutines that animate the
 * gems, the shield and the label. Win and reset compare the round held in LevelStats with the
 * round now on Stage, so the layout first shows the older state and the animation moves it toward
 * the newer one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HordeLevelPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject content;
	[SerializeField]
	private IntLabel level;
	[SerializeField]
	private ValhallaShield levelShield;
	[SerializeField]
	private GameObject resetButton;
	/// <summary>
	/// Pause after the level label changes on level-up, before every gem is cleared.
	/// </summary>
	[SerializeField]
	private float timeAfterLevelUp;
	[SerializeField]
	private List<ValhallaGem> levelGems;
	[SerializeField]
	private float timeBeforeAnimation = 1f;
	[SerializeField]
	private float timeBeforeLevelUp = 1f;
	[SerializeField]
	private float timeBeforeWinLabelChange = 0.5f;
	[SerializeField]
	private float timeBeforeResetLabelChange = 0.1f;
	public bool IsActive
	{
		get
		{
			// False when content is unassigned, so the preview refresh is skipped instead of
			// failing.
			return this.content != null && NGUITools.GetActive(this.content);
		}
	}
	public void SetActive(bool isActive)
	{
		NGUITools.SetActive(this.content, isActive);
	}
	public void OnPauseLevel()
	{
		this.UpdateLayout(Stage.Instance.Round);
	}
	public void OnPreviewLevel()
	{
		// The preview refreshes only while the panel is shown, whereas pause and the progress bar
		// always refresh.
		if (this.IsActive)
		{
			this.UpdateLayout(Stage.Instance.Round);
		}
	}
	public void OnProgressBar()
	{
		this.UpdateLayout(Stage.Instance.Round);
	}
	public void OnVictory()
	{
		// The layout is drawn from the LevelStats round first, so the win animation starts from
		// that state and moves toward Stage's current round.
		this.UpdateLayout(LevelStats.Instance.Round);
		int round = Stage.Instance.Round;
		this.PlayWinAnimation(LevelStats.Instance.Round, round);
	}
	public void OnDefeat()
	{
		this.UpdateLayout(LevelStats.Instance.Round);
		base.StartCoroutine(this.PlayLoseAnimation(LevelStats.Instance.Round));
	}
	public void OnReset()
	{
		this.UpdateLayout(LevelStats.Instance.Round);
		// The old round gives the gems to remove, and the new round gives the level number written
		// after the shield animation.
		base.StartCoroutine(this.PlayResetAnimation(LevelStats.Instance.Round, Stage.Instance.Round));
	}
	private IEnumerator PlayResetAnimation(int oldRound, int newRound)
	{
		yield return new WaitForSeconds(this.timeBeforeAnimation);
		int oldGems = HordeStage.GemCount(oldRound);
		// Gems 0 up to the old gem count minus one are the lit ones, matching UpdateLayout's
		// gemCount > i rule, so levelGems must hold at least that many.
		for (int i = 0; i < oldGems; i++)
		{
			ValhallaGem gem = this.levelGems[i];
			gem.OnLoseGem();
		}
		this.levelShield.OnResetLevel();
		yield return new WaitForSeconds(this.timeBeforeResetLabelChange);
		// The label switches to the new level only after the reset delay.
		this.level.Value = HordeStage.Level(newRound);
		yield break;
	}
	private IEnumerator PlayLoseAnimation(int oldRound)
	{
		yield return new WaitForSeconds(this.timeBeforeAnimation);
		// Unlike reset, the shield reacts before the gems are lost, and the level label is left
		// unchanged.
		this.levelShield.OnLoseGems();
		int oldGems = HordeStage.GemCount(oldRound);
		for (int i = 0; i < oldGems; i++)
		{
			ValhallaGem gem = this.levelGems[i];
			gem.OnLoseGem();
		}
		yield break;
	}
	private void PlayWinAnimation(int oldRound, int currentRound)
	{
		int oldLevel = HordeStage.Level(oldRound);
		int currentLevel = HordeStage.Level(currentRound);
		int oldGems = HordeStage.GemCount(oldRound);
		int currentGems = HordeStage.GemCount(currentRound);
		// A level-up is recognised when the level rose and the gem count fell back to 0. A win at
		// the same level with more gems lights the newest gem; for example, going from 1 gem to 2
		// calls PlayGemGained(1). Any other change plays nothing.
		if (currentLevel > oldLevel && currentGems == 0)
		{
			base.StartCoroutine(this.PlayLevelUpAnimation(currentRound));
		}
		else if (currentLevel == oldLevel && currentGems > oldGems)
		{
			base.StartCoroutine(this.PlayGemGained(currentGems - 1));
		}
	}
	private IEnumerator PlayGemGained(int index)
	{
		yield return new WaitForSeconds(this.timeBeforeAnimation);
		ValhallaGem gem = this.levelGems[index];
		gem.OnGainGem();
		yield break;
	}
	private IEnumerator PlayLevelUpAnimation(int currentRound)
	{
		yield return new WaitForSeconds(this.timeBeforeAnimation);
		// The third gem is the one filled on level-up, so levelGems needs at least three entries.
		this.levelGems[2].OnGainGem();
		yield return new WaitForSeconds(this.timeBeforeLevelUp);
		this.levelShield.OnGainLevel();
		yield return new WaitForSeconds(this.timeBeforeWinLabelChange);
		this.level.Value = HordeStage.Level(currentRound);
		yield return new WaitForSeconds(this.timeAfterLevelUp);
		// Once the new level shows, every gem is cleared so the row matches a gem count of zero.
		for (int index = 0; index < this.levelGems.Count; index++)
		{
			ValhallaGem gem = this.levelGems[index];
			gem.OnClearGem();
		}
		yield break;
	}
	public void UpdateLayout(int round)
	{
		// Without a Stage, or outside horde mode, the panel is left as it is and only a warning is
		// logged.
		if (!Stage.HasInstance())
		{
			Log.Warn("GUI.Horde", "stage does not have instance!", this);
			return;
		}
		if (!Stage.Instance.IsHorde)
		{
			Log.Warn("GUI.Horde", "is not horde", this);
			return;
		}
		if (this.level != null)
		{
			this.level.Value = HordeStage.Level(round);
		}
		else
		{
			Log.ErrorNullRef("GUI.Horde", "level", this);
		}
		int gemCount = HordeStage.GemCount(round);
		for (int i = 0; i < this.levelGems.Count; i++)
		{
			ValhallaGem valhallaGem = this.levelGems[i];
			// Gem i shows when the round's gem count exceeds i, so a count of 2 shows gems 0 and
			// 1.
			valhallaGem.SetActive(gemCount > i);
		}
		if (this.resetButton != null)
		{
			// The reset button appears only once the round is above 0.
			NGUITools.SetActive(this.resetButton, round > 0);
		}
	}
	/// <summary>
	/// Sets the trigger only when the current state on layer 0 does not already have that name, so
	/// repeated calls do not restart an animation that is playing. The trigger and the state must
	/// share a name.
	/// </summary>
	public static void PlayOneShot(Animator animator, string paramName)
	{
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName(paramName))
		{
			animator.SetTrigger(paramName);
		}
	}
}
