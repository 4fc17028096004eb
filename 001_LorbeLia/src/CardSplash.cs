using UnityEngine;

public class CardSplash : Singleton<CardSplash>
{
	[SerializeField] private CardPanel cardPanel;
	public Card card
	{
		get
		{
			return cardPanel.card;
		}
		set
		{
			cardPanel.card = value;
		}
	}
	/// <summary>
	/// Clicking the splash sends the splash state machine to Off.
	/// </summary>
	public void OnClick()
	{
		Singleton<MainGUIFSM>.Instance.SplashFSM.Go("Off");
	}
}
