/*
 * Builds and maintains a grid of CardButton tiles for the cards offered by the deck or the current
 * level, optionally with shop cards added. Start waits until GameProgress is loaded and then
 * builds every tile. After that, deck, level, shop and settings events each trigger an in-place
 * refresh: it reuses tiles matched by Card reference, creates missing ones and destroys the rest.
 * Tile clicks go through CardClick, whose own handler sends the card to the selection panel. The
 * panel's change event then redraws the previous and new tiles so the highlight moves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardGrid : MonoBehaviour
{
    public System.Action<CardButton> CardClick;
    #region Inspector

    [SerializeField] private bool restrictCardsToLevel;
    [SerializeField] private bool showMultiplayerCards;
    [SerializeField] private bool showSingleplayerCards;
    [SerializeField] private bool showUnlockedShopItemCards;

    [SerializeField] private CardSelectionPanel cardSelectionPanel;
    [SerializeField] private GameObject prefab;
    [SerializeField] private StretchGridLayout grid;

    [FlagMask] public CardFlag AllowedCardFlags;
    [SerializeField] private ShopItemFlag allowedShopItemFlag;

    #endregion

    /// <summary>
    /// Set once by Init, which can be reached from OnEnable or Start; it keeps the CardClick and
    /// CardChanged handlers from being attached twice.
    /// </summary>
    private bool inited;

    public bool IsCardSelected(CardDesc card)
    {
        return (cardSelectionPanel.Current == card);
    }

    public ShopItemFlag AllowedShopItemFlag
    {
        get { return allowedShopItemFlag; }
        set { allowedShopItemFlag = value; }
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it fills grid from the
    /// children.
    /// </summary>
    public void Reset()
    {
        grid = GetComponentInChildren<StretchGridLayout>();
    }

    public bool RestrictCardsToLevel
    {
        get { return restrictCardsToLevel; }
        set { restrictCardsToLevel = value; }
    }

    public bool ShowSingleplayerCards
    {
        get { return showSingleplayerCards; }
        set { showSingleplayerCards = value; }
    }

    public bool ShowMultiplayerCards
    {
        get { return showMultiplayerCards; }
        set { showMultiplayerCards = value; }
    }

    [SerializeField] private SceneLoad shopScene;

    public IEnumerator Start()
    {
        // Polls once per frame until the GameProgress singleton exists, has data and reports
        // Loaded, because GetCardList reads its ShopUnlocked flag.
        while (! Singleton<GameProgress>.HasInstance() || Singleton<GameProgress>.Instance.Data == null || ! Singleton<GameProgress>.Instance.Loaded)
        {
            yield return null;
        }

        if (! inited)
        {
            Init();
        }

        CreateLayout();
    }

    private void Init()
    {
        if (! inited)
        {
            if (grid == null)
            {
                grid = gameObject.GetComponentInChildren<StretchGridLayout>();
            }

            CardClick += OnCardClickSelect;
            cardSelectionPanel.CardChanged += CardPreviewPanelOnCardChanged;
            inited = true;
        }
    }

    /// <summary>
    /// Redraws only the tiles for the previously and newly selected card. Either lookup may find
    /// nothing, for example when that card is filtered out of this grid.
    /// </summary>
    private void CardPreviewPanelOnCardChanged(CardDesc fromDesc, CardDesc toDesc)
    {
        CardButton cardButton = grid.FindItem<CardButton>(button => button.Card.Desc == fromDesc);
        if (cardButton != null)
        {
            cardButton.UpdateLayout();
        }

        cardButton = grid.FindItem<CardButton>(button => button.Card.Desc == toDesc);
        if (cardButton != null)
        {
            cardButton.UpdateLayout();
        }
    }

    private void OnCardClickSelect(CardButton cardButton)
    {
        cardSelectionPanel.UpdateCardPreview(cardButton.Card.Desc);
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so on the first enable this only initializes and Start
    /// builds the tiles. On later enables the existing tiles are refreshed.
    /// </summary>
    public void OnEnable()
    {
        if (! inited)
        {
            Init();
        }
        else
        {
            UpdateLayout();
        }

        if (Singleton<GameProgress>.HasInstance())
        {
            Singleton<GameProgress>.Instance.ListenForSettingsLoaded(SettingsLoaded);
        }

        LevelCards.CardAdded += OnCardAdded;
        Deck.CardAdded += OnCardAdded;
        Deck.DeckCleared += OnDeckCleared;
        // Removing each shop handler before adding it leaves at most one subscription, even if
        // OnEnable runs again without OnDisable.
        ShopInventory.ShopItemAdded -= OnShopItemAdded;
        ShopInventory.ShopItemAdded += OnShopItemAdded;
        ShopInventory.ShopItemRemoved -= OnShopItemRemoved;
        ShopInventory.ShopItemRemoved += OnShopItemRemoved;
    }

    private void SettingsLoaded()
    {
        UpdateLayout();
    }

    private void OnShopItemRemoved(ShopItemDesc obj)
    {
        UpdateLayout();
    }

    private void OnShopItemAdded(ShopItemDesc shopItem)
    {
        UpdateLayout();
    }

    public void OnDisable()
    {
        LevelCards.CardAdded -= OnCardAdded;
        Deck.CardAdded -= OnCardAdded;
        Deck.DeckCleared -= OnDeckCleared;
        ShopInventory.ShopItemAdded -= OnShopItemAdded;
        ShopInventory.ShopItemRemoved -= OnShopItemRemoved;
    }

    private void OnCardAdded(Card card)
    {
        UpdateLayout();
    }

    private void OnDeckCleared()
    {
        UpdateLayout();
    }

    /// <summary>
    /// The two OnCardAdded overloads serve the Deck and LevelCards events, whose delegates differ;
    /// the compiler binds each by signature, and both just refresh.
    /// </summary>
    private void OnCardAdded(Card card, int slot, bool selected)
    {
        UpdateLayout();
    }

    /// <summary>
    /// Rebuilds all tiles from scratch. Unlike UpdateLayout it does not skip Hidden cards, and a
    /// null card list leaves the grid empty.
    /// </summary>
    private void CreateLayout()
    {
        Clear();
        List<Card> cards = GetCardList();
        if (cards == null)
        {
            return;
        }

        for (int i = 0; i < cards.Count; i++)
        {
            Card desc = cards[i];
            CardButton button = grid.CreateItem<CardButton>(prefab);
            button.gameObject.name = desc.Desc.Name;

            button.CardGrid = this;
            button.Card = desc;
            button.UpdateLayout();
        }
        grid.Reposition();
    }

    private void Clear()
    {
        grid.DestroyItems();
    }

    /// <summary>
    /// Incremental refresh. It walks the card list, skips Hidden cards, finds the tile showing the
    /// same Card object or creates one, rebinds and redraws it, then destroys every tile not
    /// touched in this pass. For example, if the list goes from A,B,C to B,D, B is reused, D is
    /// created, and A and C are destroyed. A null list leaves the grid as it is.
    /// </summary>
    private void UpdateLayout()
    {
        var cards = GetCardList();
        if (cards == null)
        {
            return;
        }

        var updated = new List<GameObject>();
        for (int i = 0; i < cards.Count; i++)
        {
            Card card = cards[i];
            if (card.Desc.IsFlag(CardFlag.Hidden))
            {
                continue;
            }
            GameObject go = grid.FindItem(a => a.GetComponent<CardButton>().Card == card);
            if (go == null)
            {
                go = grid.CreateItem(prefab);
                go.name = card.Desc.Name;
            }
            CardButton cardButton = go.GetComponent<CardButton>();
            cardButton.CardGrid = this;
            cardButton.Card = card;
            cardButton.UpdateLayout();

            updated.Add(go);
        }

        // remove excess cards
        grid.DestroyItems(item => !updated.Contains(item));

        grid.Reposition();
    }

    /// <summary>
    /// Returns false whenever no Stage exists, so outside a level no card counts as forced or
    /// banned.
    /// </summary>
    public bool IsForced(CardDesc desc)
    {
        if (PausableSingleton<Stage>.HasInstance())
        {
            return PausableSingleton<Stage>.Instance.Level.ForcedCards.Contains(desc);
        }

        return false;
    }

    public bool IsBanned(CardDesc desc)
    {
        if (PausableSingleton<Stage>.HasInstance())
        {
            return PausableSingleton<Stage>.Instance.Level.BannedCards.Contains(desc);
        }

        return false;
    }

    /// <summary>
    /// A missing LevelCards or Deck is only logged and the method continues, while a missing Stage,
    /// or one whose Current is false, logs and returns null. The base cards are copied into a new
    /// list, so adding shop cards never alters the source collection. Shop cards come from the
    /// level's allowed shop cards or the whole shop inventory, depending on restrictCardsToLevel.
    /// </summary>
    public List<Card> GetCardList()
    {
        if (! Singleton<LevelCards>.HasInstance())
        {
            Log.Error("Recruit", ErrorCode.References, "Cant find LevelCards", this);
        }

        if (! Singleton<Deck>.HasInstance())
        {
            Log.Error("Recruit", ErrorCode.References, "Cant find Deck", this);
        }

        if (! PausableSingleton<Stage>.HasInstance() || ! PausableSingleton<Stage>.Instance.Current)
        {
            Log.Error("Recruit", ErrorCode.References, "Cant find Stage", this);
            return null;
        }

        var cards = new List<Card>(restrictCardsToLevel
                ? Singleton<LevelCards>.Instance.FindAllowedCards(AllowedCardFlags)
                : Singleton<Deck>.Instance.Find(AllowedCardFlags));

        if (showUnlockedShopItemCards && Singleton<GameProgress>.Instance.ShopUnlocked)
        {
            if (restrictCardsToLevel)
            {
                cards.AddRange(Singleton<LevelCards>.Instance.FindAllowedShopCards(allowedShopItemFlag));
            }
            else
            {
                cards.AddRange(Singleton<ShopInventory>.Instance.FindCards(allowedShopItemFlag));
            }
        }

        return cards;
    }

    /// <summary>
    /// With no subscribers the click is only logged; after Init the grid's own selection handler is
    /// subscribed.
    /// </summary>
    public void OnCardButtonClick(CardButton cardButton)
    {
        if (CardClick != null)
        {
            CardClick(cardButton);
        }
        else
        {
            Log.Warn("GUI.Card", ErrorCode.NoSubscribers, "Noone is listening.", "CardClickEvent", gameObject);
        }
    }

    /// <summary>
    /// Redraws just the tile bound to this exact Card object, if there is one, without rebinding or
    /// repositioning.
    /// </summary>
    public void UpdateCardButton(Card card)
    {
        GameObject item = grid.Items.Find(c => c.GetComponent<CardButton>().Card == card);
        CardButton cardBtn = item != null ? item.GetComponent<CardButton>() : null;
        if (cardBtn != null)
        {
            cardBtn.UpdateLayout();
        }
    }
}
