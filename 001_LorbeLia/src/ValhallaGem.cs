/*
 * Plays gem animations and sound for a level panel: each public method passes one configurable
 * state name to HordeLevelPanel.PlayOneShot on this object's Animator, and gaining a gem also
 * plays a sound through the Sound singleton.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[SelectionBase]
public class ValhallaGem : MonoBehaviour {
	[SerializeField] private Animator animator;
	
	[SerializeField] private string gainGemStateName = "gain_gem";
	[SerializeField] private string loseGemStateName = "lose_gem";
	[SerializeField] private string clearGemStateName = "clear_gem";
	[SerializeField] private string enabledStateName = "enabled";
	[SerializeField] private string disabledStateName = "disabled";
	
	[SerializeField, Audio]
	private string gainGemAudio = "sfx_gui_gain_gem";

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, filling in the
	/// Animator that RequireComponent guarantees.
	/// </summary>
	public void Reset() {
		animator = GetComponent<Animator>();
	}

	public void OnGainGem() {
		HordeLevelPanel.PlayOneShot(animator, gainGemStateName);
		Singleton<Sound>.Instance.Play(gainGemAudio);
	}	

	public void OnLoseGem() {
		HordeLevelPanel.PlayOneShot(animator, loseGemStateName);
	}		

	public void OnClearGem() {
		HordeLevelPanel.PlayOneShot(animator, clearGemStateName);
	}

	public void SetActive(bool toggle) {
		HordeLevelPanel.PlayOneShot(animator, toggle ? enabledStateName : disabledStateName);
	}
}
