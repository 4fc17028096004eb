/*
 * Splash showing one card: setting card opens the panel on it, and a click sends the splash state
 * machine to "Off".
 */
using UnityEngine;

public class CardSplash : Singleton<CardSplash>
{
	[SerializeField] private CardPanel cardPanel;
	public Card card
	{
		get
		{
			return Singleton<Deck>.Instance.Find(cardPanel.Current);
		}
		set
		{
			cardPanel.Open(Vector3.zero, value.Desc);
		}
	}
	public void OnClick()
	{
		Singleton<MainGUIFSM>.Instance.SplashFSM.Go("Off");
	}
}
