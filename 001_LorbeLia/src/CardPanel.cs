/*
 * Shows one card in a dialog, choosing between a shop offer and the card preview, with a detail
 * panel beside them. Open fills all three parts and opens the dialog. Current holds the card last
 * shown, and the deck event compares against it. When that card is then added to the deck, the
 * shop item flips and is swapped for the card preview at the flip's midpoint.
 */
using System.Collections;
using System.Collections.Generic;
using LorbeLia.CardPreview;
using UnityEngine;

public class CardPanel : Singleton<CardPanel>
{
    #region Inspector

    [SerializeField] private DialogPanel dialogPanel;
    [SerializeField] private CardPreviewPanel cardPreview;
    [SerializeField] private CardDetailPanel cardDetail;
    [SerializeField] private ShopItem shopItem;

    #endregion

    public CardDesc Current { get; private set; }

    protected override void Initialize()
    {
        // Removing before adding keeps a single subscription if Initialize runs more than once.
        Deck.CardAdded -= DeckOnCardAdded;
        Deck.CardAdded += DeckOnCardAdded;
    }

    public void Open(Vector3 position, CardDesc desc)
    {
        UpdateLayout(desc);
        dialogPanel.Open(position, TurnOff);
    }

    public void Close()
    {
        dialogPanel.Close(TurnOff);
    }

    private void TurnOff()
    {
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            Singleton<MainGUIFSM>.Instance.Go("SplashFSM","Off");
        } 

        // Only in the editor with the scene named CardPanel does closing reopen the panel a second
        // later with a fixed card.
        if( Application.isEditor &&  Application.loadedLevelName == "CardPanel")
        {
            StartCoroutine( WaitAndLoadAgain() );
        }
    }

    private IEnumerator WaitAndLoadAgain()
    {
        yield return new WaitForSeconds( 1.0f );
        Open( Vector3.zero, CardRegistry.CardTroll_Dwarf);
    }

    private void DeckOnCardAdded(Card card)
    {
        if (Current == card.Desc)
        {
            shopItem.Flip(new EventDelegate(HalfwaySwap) {oneShot = true});
        }
    }

    private void HalfwaySwap()
    {
        shopItem.SetActive(false);
        shopItem.Content.transform.localScale = Vector3.one;
        cardPreview.HalfWaySwap(new EventDelegate(cardPreview.Finished) {oneShot = true});
        cardPreview.SetActive(true);
    }

    private void UpdateLayout(CardDesc desc)
    {
        // Unlocked means the deck already holds the card; buyable needs both the card's own flag
        // and an unlocked shop.
        UpdateLayout(desc,Singleton<Deck>.Instance.Contains(desc),desc.CanBeBought && Singleton<GameProgress>.Instance.ShopUnlocked);
    }

    public void UpdateLayout(CardDesc desc, bool isUnlocked, bool canBeBought)
    {
        Current = desc;
        cardPreview.UpdateLayout(desc, isUnlocked, canBeBought);
        shopItem.UpdateLayout(desc);
        // The shop item shows only for a card that can be bought and is not owned; a buyable card
        // already in the deck shows the preview instead.
        ActivateCorrectPreview(canBeBought && !isUnlocked);
        cardDetail.UpdateLayout(desc);
    }

    private void ActivateCorrectPreview(bool showShopItem)
    {
        // With no current card, both views are hidden.
        if (Current == null)
        {
            shopItem.SetActive(false);
            cardPreview.SetActive(false);
            return;
        }

        if (showShopItem)
        {
            shopItem.SetActive(true);
            cardPreview.SetActive(false);
        }
        else
        {
            shopItem.SetActive(false);
            cardPreview.SetActive(true);
        }
    }
}
