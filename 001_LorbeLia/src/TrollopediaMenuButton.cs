/*
 * Keeps the nav button's badge equal to the number of new cards and, once its scene has loaded,
 * scrolls the panel to a remembered card. Card-added, reset, card-viewed and settings-loaded
 * events all trigger UpdateLayout, which does nothing until the main FSM has entered Map.
 * cardToScrollTo is static, so every instance shares it and it survives scene loads.
 */
using UnityEngine;

public class TrollopediaMenuButton : MonoBehaviour
{
	#pragma warning disable 0649
	
	[SerializeField] private UIButton button;
	[SerializeField] private NavButton navButton;
	[SerializeField] private SceneLoad sceneToLoad;

	private static CardDesc cardToScrollTo;
	private bool started;

	public void Reset()
	{
		button = GetComponent<UIButton>();
		navButton = GetComponent<NavButton>();
	}
	
	public void OnDestroy()
	{
		Deck.CardAdded -= OnCardAdded;
		GameProgress.Reset -= OnSettingsLoaded;
		GameProgress.CardViewedChanged -= GameProgressOnCardViewedChanged;
	}

	public void Start()
	{	
		// Each Start resets the scroll target to the miner card.
		cardToScrollTo = CardRegistry.CardTroll_Miner;
		// Removing each handler before adding it keeps the handler registered at most once.
		Deck.CardAdded -= OnCardAdded;
		Deck.CardAdded += OnCardAdded;
		
		GameProgress.Reset -= OnSettingsLoaded;
		GameProgress.Reset += OnSettingsLoaded;
		GameProgress.CardViewedChanged -= GameProgressOnCardViewedChanged;
		GameProgress.CardViewedChanged += GameProgressOnCardViewedChanged;

		if (MainGUIFSM.HasInstance())
		{
			MainGUIFSM.Instance.MainFSM.StateChanged -= MainFSMOnStateChanged;
			MainGUIFSM.Instance.MainFSM.StateChanged += MainFSMOnStateChanged;	
		}

		if (GameProgress.HasInstance())
		{
			GameProgress.Instance.ListenForSettingsLoaded(OnSettingsLoaded);
		}
	}

	private void GameProgressOnCardViewedChanged(string s)
	{
		UpdateLayout();
	}

	private void MainFSMOnStateChanged(State fromState, State toState)
	{
		if (toState.Name == "Map")
		{
			started = true;
			UpdateLayout();
		}
	}

	private void OnCardAdded(Card card)
	{
		// Only an unviewed card replaces the scroll target; a card already viewed just refreshes
		// the badge.
		if (!GameProgress.Instance.IsCardViewed(card.Desc, true))
		{
			cardToScrollTo = card.Desc;
		}
		
		UpdateLayout();
	}

	private void OnSettingsLoaded()
	{
		UpdateLayout();
	}
	
	private void UpdateLayout()
	{
		if (!started)
		{
			return;
		}
		
		if (button == null)
		{
			Log.ErrorNullRef("GUI", "button", this);
			return;
		}

		// The counter is written only after progress has loaded, because before that CountNewCards
		// is not consulted.
		if (GameProgress.HasInstance()
		    && GameProgress.Instance.Loaded
		    && navButton != null)
		{
			Log.Info("Card.Viewed", "Counting all unviewed for trollopedia button", this);
			navButton.TagCounter = GameProgress.Instance.CountNewCards();
		}
	}

	public void LoadScene()
	{
		sceneToLoad.Load(this, Scroll);
	}

	private void Scroll(GameScene obj)
	{
		if (cardToScrollTo != null)
		{
			TrollopediaPanel.Instance.ScrollToCard(cardToScrollTo);
			// The target is cleared after scrolling, so later loads do not scroll again until a
			// new unviewed card sets it.
			cardToScrollTo = null;
		}
	}
}
