/*
 * Plays shield level animations and sounds: gaining or resetting a level plays a state through
 * HordeLevelPanel.PlayOneShot plus a matching sound, while losing gems only plays a sound.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ValhallaShield : MonoBehaviour {
	[SerializeField] private Animator animator;
	[SerializeField] private string gainLevelStateName = "gain_level"; 
	[SerializeField] private string resetLevelStateName = "reset_level"; 
	
	[SerializeField, Audio]
	private string gainLevelAudio = "sfx_gui_gain_level"; 
	[SerializeField, Audio]
	private string resetLevelAudio = "sfx_gui_reset_level"; 
	[SerializeField, Audio]
	private string loseGemsAudio = "sfx_gui_lose_gems"; 
	
	public void Reset() {
		animator = GetComponent<Animator>();
	}
	
	public void OnLoseGems() {
		Singleton<Sound>.Instance.Play(loseGemsAudio);
	}

	public void OnGainLevel() {
		// Without an assigned Animator neither the animation nor the sound plays, unlike
		// OnLoseGems, which needs none.
		if (animator != null) {
			HordeLevelPanel.PlayOneShot(animator, gainLevelStateName);
			Singleton<Sound>.Instance.Play(gainLevelAudio);
		}
	}
	
	public void OnResetLevel() {
		if (animator != null) {
			HordeLevelPanel.PlayOneShot(animator, resetLevelStateName);
			Singleton<Sound>.Instance.Play(resetLevelAudio);
		}
	}
}
