/*
 * Shows the player's apparent gold in a LabelCounter and opens the shop when clicked. During a
 * stage it starts at the current apparent value and then follows ApparentChanged, jumping on
 * immediate changes and counting toward the new value otherwise. The counter's visibility follows
 * the tutorial panel's rule for this element id.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GoldLabel : MonoBehaviour
{
	[SerializeField] private LabelCounter labelCounter;
	[SerializeField] private GUIElementId element;

	public void Start()
	{
		if (PausableSingleton<Stage>.HasInstance())
		{
			// Set initial value
			labelCounter.JumpToValue(Singleton<GameProgress>.Instance.Gold.Apparent);
			Singleton<GameProgress>.Instance.Gold.ApparentChanged += GoldChangedEvent;
		}
	}

	public void OnDestroy()
	{
		if (Singleton<GameProgress>.HasInstance())
		{
			Singleton<GameProgress>.Instance.Gold.ApparentChanged -= GoldChangedEvent;
		}
	}

	public void OnEnable()
	{
		labelCounter.SetActive(TutorialPanel.IsGUIElementVisible(element));
	}

	private void GoldChangedEvent(int apparentGold, bool immediate)
	{
		// Gold changes re-check visibility only once the shop is unlocked.
		if (Singleton<GameProgress>.Instance.ShopUnlocked)
		{
			labelCounter.SetActive(TutorialPanel.IsGUIElementVisible(element));
		}

		if (immediate)
		{
			ChangeGoldImmediately(apparentGold);
		}
		else
		{
			ChangeGold(apparentGold);
		}
	}

	public void Reset()
	{
		labelCounter = GetComponentInChildren<LabelCounter>();
	}

	private void ChangeGoldImmediately(int apparentGold)
	{
		labelCounter.JumpToValue(apparentGold);
	}

	private void ChangeGold(int apparentGold)
	{
		// Negative gold is shown as 0, so a target of -20 becomes 0; immediate jumps are not
		// clamped.
		labelCounter.TargetValue = Mathf.Clamp(apparentGold, 0, int.MaxValue);
	}

	/// <summary>
	/// Transition to shop
	/// </summary>
	public void GoToShop()
	{
		if (Singleton<GameProgress>.Instance.ShopUnlocked)
		{
			Analytics.LogEvent("OpenShop",
												 "Source", name);
			Singleton<ShopInventory>.Instance.SelectRichesTab(this);
		}
	}
}
