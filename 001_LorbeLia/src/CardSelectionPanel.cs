/*
 * Runs the recruit panel's card area. It records the selected card, tells listeners about each
 * change, and decides whether the card preview or the shop item is shown for that card. A
 * selection enters through UpdateCardPreview, which refreshes both views and then either switches
 * the preview toggle on or lets ActivateCorrectPreview pick the view; the toggle's own callback
 * makes the same choice. The troll and spell tabs are shown or hidden from the deck's contents on
 * Start, on enable and whenever the deck reports an added card. A finished purchase flips the shop
 * item and, halfway through, swaps to the card preview.
 */
using System;
using LorbeLia.CardPreview;
using UnityEngine;

/// <summary>
/// Handles GUI contents of Recruit Panel.
/// </summary>
public class CardSelectionPanel : Singleton<CardSelectionPanel>
{
    [SerializeField]
    private TabController tabController;

    [SerializeField]
    private GameObject toggle;    

    [SerializeField]
    private GameObject trollTab;

    [SerializeField]
    private GameObject spellTab;

    [SerializeField]
    private CardPreviewPanel cardPreview;

    [SerializeField]
    private ShopItem shopItem;

    [SerializeField]
    private UIToggle cardPreviewToggle;

    /// <summary>
    /// The selected card, null until the first selection; UpdateCardPreview compares it with == to
    /// skip repeats.
    /// </summary>
    public CardDesc Current { get; set; }

    public bool IsRecruitScene
    {
        get
        {
            // Compares the loaded scene name, so in the "Recruit" scene both tabs stay visible
            // whatever the deck holds.
            return Application.loadedLevelName == "Recruit";
        }
    }

    /// <summary>
    /// Raised with (previous, new) only when the selection really changes; on the first selection
    /// the previous card is null.
    /// </summary>
    public event Action<CardDesc, CardDesc>CardChanged;

    protected override void Shutdown()
    {
        // Unhooks the static Deck event so it stops calling into this panel once it shuts down.
        Deck.CardAdded -= UpdateTabs;
    }

    public void Start()
    {
        // Removing before adding leaves exactly one subscription even if Start runs more than
        // once.
        Deck.CardAdded -= UpdateTabs;
        Deck.CardAdded += UpdateTabs;

        UpdateTabs();
    }

    public void SelectTrollTab()
    {
        tabController.SelectTab(0);
    }

    public void SelectSpellTab()
    {
        tabController.SelectTab(1);
    }   

    public void UpdateCardPreview(CardDesc desc)
    {
        // Selecting the current card again does nothing: no event, no layout refresh and no toggle
        // change.
        if (Current == desc)
        {
            return;
        }

        // The old card is kept so CardChanged can report both the old and the new selection.
        var lastCard = Current;
        Current = desc;

        if (CardChanged != null)
        {
            CardChanged(lastCard, Current);
        }

        cardPreview.UpdateLayout(Current);
        shopItem.UpdateLayout(Current);

        // A card that can be bought and is not yet owned turns the preview toggle on if it is off;
        // every other case re-applies the view choice with the toggle as it stands.
        if (Current.CanBeBought && !Current.IsInDeck && !cardPreviewToggle.value)
        {
            cardPreviewToggle.value = true;
        }
        else
        {
            ActivateCorrectPreview(cardPreviewToggle);
        }
    }

    public void OnEnable()
    {
        UpdateTabs();
        // Each enable refreshes the tabs and returns to tab index 0.
        SelectTrollTab();
    }    

    public void OnToggleCardPreview()
    {
        // UIToggle.current is the toggle whose change is being reported, and its state decides
        // which view appears.
        var current = UIToggle.current;
        ActivateCorrectPreview(current);
    }

    /// <summary>
    /// No card hides both views. A card in the deck shows the preview while the toggle is on. A
    /// card not in the deck that can be bought shows the shop item instead. Any other card shows
    /// neither. The deck test comes first, so a card that is owned and also buyable gets the
    /// preview.
    /// </summary>
    private void ActivateCorrectPreview(UIToggle current)
    {
        if (Current == null)
        {
            shopItem.SetActive(false);
            cardPreview.SetActive(false);
            return;
        }

        if (Current.IsInDeck)
        {
            cardPreview.SetActive(current.value);
            shopItem.SetActive(false);
        }
        else if (Current.CanBeBought)
        {
            shopItem.SetActive(current.value);
            cardPreview.SetActive(false);
        }
        else
        {
            shopItem.SetActive(false);
            cardPreview.SetActive(false);
        }
    }

    /// <summary>
    /// Matches the signature of Deck.CardAdded; the added card is ignored and both tabs are
    /// recomputed.
    /// </summary>
    private void UpdateTabs(Card obj)
    {
        UpdateTabs();   
    }

    private void UpdateTabs()
    {
        // Without a Deck instance the tabs keep their current visibility.
        if (Singleton<Deck>.HasInstance())
        {
            NGUITools.SetActive(trollTab, IsRecruitScene || Singleton<Deck>.Instance.Contains(CardFlag.Troll));
            NGUITools.SetActive(spellTab, IsRecruitScene || Singleton<Deck>.Instance.Contains(CardFlag.Spell));
        }        
    }

    public void Toggle(bool isActive)
    {
        toggle.SetActive(isActive);

        // Hiding the panel also closes the card preview; the shop item is left as it is.
        if (!isActive)
        {
            cardPreview.SetActive(false);
        }
    }

    public void PurchaseCardComplete()
    {
        // The one-shot delegate runs HalfwaySwap a single time, when the shop item's flip tween
        // finishes.
        shopItem.Flip(new EventDelegate(HalfwaySwap) { oneShot = true });
    }

    private void HalfwaySwap()
    {
        shopItem.SetActive(false);
        // The shop item's flip squashed its content, so its scale is reset before the item is
        // reused.
        shopItem.Content.transform.localScale = Vector3.one;

        // The preview grows back from edge-on, and its Finished callback then resets it and plays
        // the sparkles.
        cardPreview.HalfWaySwap(new EventDelegate(cardPreview.Finished){oneShot = true});
        cardPreview.SetActive(true);
    }
}
