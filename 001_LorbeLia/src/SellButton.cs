/*
 * Controls the grid's sell mode. The content is shown only when the tutorial allows the element
 * and the current stage exists and permits selling, and this is re-checked on enable and on level
 * change. A click switches the grid state machine between SellTroll and Normal unless the card
 * panel is in edit mode. The selected marker shows whether the grid is in SellTroll.
 */
using UnityEngine;

public class SellButton : MonoBehaviour
{
	[SerializeField]
	private GameObject button;

	[SerializeField]
	private CardSlotPanel cardPanel;

	[SerializeField]
	private GameObject selected;

	[SerializeField]
	private GUIElementId element;

	[SerializeField]
	private GameObject content;

	public void Start()
	{
		Stage.LevelChangedEvent -= this.OnLevelChanged;
		Stage.LevelChangedEvent += this.OnLevelChanged;
		Singleton<MainGUIFSM>.Instance.GridFSM.StateChanged -= this.GridFSMOnStateChanged;
		Singleton<MainGUIFSM>.Instance.GridFSM.StateChanged += this.GridFSMOnStateChanged;
	}

	private void GridFSMOnStateChanged(State fromState, State toState)
	{
		NGUITools.SetActive(this.selected, toState.Name == "SellTroll");
	}

	public void OnEnable()
	{
		this.UpdateLayout();
	}

	private void OnLevelChanged(LevelDesc levelDesc)
	{
		this.UpdateLayout();
	}

	private void UpdateLayout()
	{
		if (PausableSingleton<Stage>.HasInstance())
		{
			StageDesc current = PausableSingleton<Stage>.Instance.Current;
			NGUITools.SetActive(this.content, TutorialPanel.IsGUIElementVisible(this.element) && current != null && !current.NoSell);
		}
	}

	public void OnClick()
	{
		if (this.cardPanel.EditMode)
		{
			return;
		}
		// From any state other than SellTroll, a click enters SellTroll.
		Singleton<MainGUIFSM>.Instance.GridFSM.Go(Singleton<MainGUIFSM>.Instance.GridFSM.CurrentStateName == "SellTroll" ? "Normal" : "SellTroll");
	}
}
