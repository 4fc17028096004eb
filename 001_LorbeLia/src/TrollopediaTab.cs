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

	/// <summary>
	/// The cards that the tab's grid lists: the player's own, not every card of the type.
	/// </summary>
	public IEnumerable<CardDesc> Cards
	{
		get { return grid.GetCardList().Select(card => card.Desc); }
	}

	public void UpdateLayout()
	{
		tabButton.TagCounter = Singleton<GameProgress>.Instance.CountNewCards(grid.AllowedCardFlags);
	}
}
