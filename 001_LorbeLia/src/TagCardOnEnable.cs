using UnityEngine;

public class TagCardOnEnable : MonoBehaviour
{
	public void OnEnable()
	{
		// Both must be set before enabling; otherwise enabling does nothing.
		if(Card != null && Tab != null)
		{
			Singleton<Deck>.Instance.MarkCardsAsViewed(new CardDesc[] { Card });
			Tab.UpdateLayout();
		}
	}
	
	public CardDesc Card { get; set; }
	public TrollopediaTab Tab { get; set; }
}
