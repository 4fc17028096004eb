/*
 * Shows an achievement popup. Open(achievement) copies the title, description and sprite into the
 * UI, opens the popup through the base class and starts Play. Play runs the open color tween, then
 * after 0.2 seconds the gradient, glow tweens and sparkles, and sets isDoneWithAnimations once the
 * title glow has run. Close does nothing until that flag is set. It rewinds the tweens, stops the
 * particles and clears the flag, so the next Open replays from the start. In the editor, inside
 * the AchievementPopup scene, it reopens the test achievement a second later instead of closing.
 */
using System.Collections;
using UnityEngine;

public class AchievementPopup : PopupSingleton<AchievementPopup>
{
    [SerializeField]
    private AchievementDesc testAchievement;

	[SerializeField]
	private UILabel titleLabel;

	[SerializeField]
	private UILabel descriptionLabel;

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private GameObject gradientTitle;

	[SerializeField]
	private GameObject yellowBackground;

	[SerializeField]
	private TweenAlpha gradientTween;

	[SerializeField]
	private TweenColor paperGlowTween;

	[SerializeField]
	private ParticleSystem paperSparkle;

	[SerializeField]
	private ParticleSystem titleSparkle;

	[SerializeField]
	private TweenColor titleGlowTween;

	[SerializeField]
	private TweenColor openColorTween;

    /// <summary>
    /// Set only at the end of Play and cleared by Close, so a Close call during the animation is
    /// ignored.
    /// </summary>
    private bool isDoneWithAnimations;

    public void Reset()
	{
		OnState = new FSMStateName { FSM = "AchievementPopupFSM", State = "On" };
		OffState = new FSMStateName { FSM = "AchievementPopupFSM", State = "Off" };
		titleLabel = FindObjectOfType<UILabel>();
		descriptionLabel = FindObjectOfType<UILabel>();
		icon = FindObjectOfType<UISprite>();
	}

	public override void Start()
	{
		// Previews the popup with testAchievement when its own scene is loaded directly.
		if (Application.loadedLevelName == "AchievementPopup")
		{
			Open(testAchievement);
		}
	}

	public void Open(AchievementDesc achievement)
	{
        AchievementDesc desc = achievement;
        titleLabel.text = desc.Title;
		descriptionLabel.text = desc.Description;
		icon.UpdateSpriteName(desc.Sprite);
		Open();
		StartCoroutine(Play());
	}

	public override void Close()
	{
        if (isDoneWithAnimations == false)
            return;
		gradientTitle.SetActive(false);
		yellowBackground.SetActive(false);
		gradientTween.ResetToBeginning();
		paperGlowTween.ResetToBeginning();
		titleGlowTween.ResetToBeginning();
		openColorTween.ResetToBeginning();
		paperSparkle.Stop(true);
		titleSparkle.Stop(true);
        isDoneWithAnimations = false;
		if (Application.isEditor && Application.loadedLevelName == "AchievementPopup")
		{
			StartCoroutine(WaitAndLoadAgain());
		}
		else
		{
			base.Close();
		}
	}

	public IEnumerator Play()
	{
		openColorTween.PlayForward();

		yield return new WaitForSeconds(0.2f);

		gradientTitle.SetActive(true);
		yellowBackground.SetActive(true);
		gradientTween.PlayForward();

		paperGlowTween.PlayForward();
		titleGlowTween.PlayForward();
		paperSparkle.Play(true);
		titleSparkle.Play(true);
		// Close is allowed only after this wait; with a one second title glow, that is 1.2 seconds
		// after Open.
		yield return new WaitForSeconds(titleGlowTween.duration);
        isDoneWithAnimations = true;
	}

	private IEnumerator WaitAndLoadAgain()
	{
		yield return new WaitForSeconds(1f);
		Open(testAchievement);
	}
}
