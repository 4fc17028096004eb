/*
 * When enabled with both Card and Tab set, marks the card viewed and refreshes the tab.
 */
using UnityEngine;

public class TagCardOnEnable : MonoBehaviour
{
	public void OnEnable()
	{
		if(Card != null && Tab != null)
		{
			Singleton<GameProgress>.Instance.ViewCard(Card);
			Tab.UpdateLayout();
		}
	}
	
	public CardDesc Card { get; set; }
	public TrollopediaTab Tab { get; set; }
}
