using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A tab of the Trollopedia: the cards of its grid and the count of new ones on its button.
/// </summary>
public class TrollopediaTab : MonoBehaviour
{
	[SerializeField] private CardGrid grid;
	[SerializeField] private NavButton tabButton;

	public IEnumerable<CardDesc> Cards
	{
		get { return CardRegistry.Items.Where(card => card != null && card.IsAnyFlag(grid.AllowedCardFlags)); }
	}

	public void UpdateLayout()
	{
		tabButton.TagCounter = Singleton<GameProgress>.Instance.CountNewCards(grid.AllowedCardFlags);
	}
}
