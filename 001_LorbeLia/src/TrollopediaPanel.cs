using System.Collections.Generic;
using System.Linq;
using LorbeLia.CardPreview;
using UnityEngine;

/// <summary>
/// The Trollopedia: the cards by tab, with the detailed view of a card in the card panel.
/// </summary>
public class TrollopediaPanel : Singleton<TrollopediaPanel>
{
	[SerializeField] private TabController tabController;
	[SerializeField] private List<TrollopediaTab> tabs;
	[SerializeField] private SceneLoad cardPanel;
	[SerializeField] private CardPreviewPanel cardPreview;

	protected override void Initialize()
	{
		// The preview shows its info icon only in the Trollopedia.
		cardPreview.IsTrollopedia = true;
	}

	/// <summary>
	/// The tabs' badges count their new cards each time the screen opens.
	/// </summary>
	public void OnEnable()
	{
		tabs.ForEach(tab => tab.UpdateLayout());
	}

	public void OpenDetailedView(CardDesc card)
	{
		cardPanel.Load(this, scene => Singleton<CardPanel>.Instance.Open(Vector3.zero, card));
	}

	/// <summary>
	/// Brings up the tab that holds the card.
	/// </summary>
	public void ScrollToCard(CardDesc card)
	{
		int index = tabs.FindIndex(tab => tab.Cards.Contains(card));
		if (index >= 0)
		{
			tabController.SelectTab(index);
		}
	}

	public void MarkCardsAsViewedInCurrentTab()
	{
		TrollopediaTab tab = tabs[tabController.SelectedIndex];
		foreach (CardDesc card in tab.Cards)
		{
			Singleton<GameProgress>.Instance.ViewCard(card);
		}
		tab.UpdateLayout();
	}
}
