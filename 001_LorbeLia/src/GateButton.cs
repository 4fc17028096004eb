/*
 * Drives a map button for one gate, showing one of three child objects based on the gate's
 * IsUnlocked and IsOpen flags. It redraws when that gate is unlocked or when the gate's default
 * reward stage is unlocked. A pending reveal stored in GameProgress plays the unlock effect and
 * sound, then is cleared. Clicking a gate that is unlocked but not yet open loads a scene, then
 * fills GatePanel with this gate.
 */
using UnityEngine;

public class GateButton : MonoBehaviour
{
	[SerializeField] private UIButton button;
	[SerializeField] private SceneLoad scene;
	[SerializeField] private GameObject undiscovered;
	[SerializeField] private GameObject locked;
	[SerializeField] private GameObject unlocked;
	[SerializeField] private GameObject unlockEffect;
	[SerializeField, Audio] private string unlockSound;
	[SerializeField] private GateDesc gateDesc;

	public void Start()
	{
		GameProgress.GateUnlockedEvent += OnGateUnlocked;
		Campaign.StageUnlocked += OnStageUnlocked;
	}

	public void OnDestroy()
	{
		GameProgress.GateUnlockedEvent -= OnGateUnlocked;
		Campaign.StageUnlocked -= OnStageUnlocked;
	}

	private void OnGateUnlocked(GateDesc unlockedGateDesc)
	{
		if (gateDesc != unlockedGateDesc)
			return;

		UpdateLayout();
	}

	private void OnStageUnlocked(StageDesc unlockedStageDesc)
	{
		// Assumes the Rewards of an assigned gateDesc are set; a button with no gateDesc ignores
		// stage unlocks.
		if (gateDesc == null || gateDesc.Rewards.DefaultStage != unlockedStageDesc)
			return;

		UpdateLayout();
	}

	public void OnEnable()
	{
		UpdateLayout();
	}

	private void UpdateLayout()
	{
		if (gateDesc == null)
		{
			Log.Error("GUI.Map", ErrorCode.GateNotFound, "Gate for button " + this + " could not be found", gameObject);
			return;
		}
		// Neither flag shows undiscovered, unlocked alone shows locked, and both show unlocked; a
		// gate that is open but not unlocked shows none of the three.
		NGUITools.SetActive(undiscovered, !gateDesc.IsUnlocked && !gateDesc.IsOpen);
		NGUITools.SetActive(locked, gateDesc.IsUnlocked && !gateDesc.IsOpen);
		NGUITools.SetActive(unlocked, gateDesc.IsUnlocked && gateDesc.IsOpen);

		// Clearing the name means the effect and sound play on only the first update after the
		// reveal is set; later updates turn the effect off.
		if (Singleton<GameProgress>.Instance.GateToRevealName == gateDesc.Name)
		{
			ToggleUnlockEffect(true);
			Singleton<GameProgress>.Instance.GateToRevealName = null;
		}
		else
		{
			ToggleUnlockEffect(false);			
		}
	}

	public void OnGateClick()
	{
		if (gateDesc.IsUnlocked && !gateDesc.IsOpen)
		{
			// AssignGate is passed as the load callback and gets the loaded GameScene.
			scene.Load(this, AssignGate);
		}
	}

	private void AssignGate(GameScene obj)
	{
		Singleton<GatePanel>.Instance.UpdateLayout(gateDesc);
	}

	private void ToggleUnlockEffect(bool toggle)
	{
		Log.Info("GUI.Map", "ToggleUnlockEffect: " + toggle, this);
		NGUITools.SetActive(unlockEffect, toggle);

		if (toggle)
		{
			Singleton<Sound>.Instance.Play(unlockSound);
		}
	}
}
