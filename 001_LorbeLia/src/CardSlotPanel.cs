/*
 * Owns a row of CardSlotButtons mapped to consecutive slots starting at FirstButtonSlotIndex and
 * keeps each button's Card in step with LevelCards. Entering the "TrollSelect" play state turns on
 * edit mode for every button. Button clicks are routed either to deck and shop actions in edit
 * mode or to card selection in play. Press and release are paired through selectedButton and
 * isWaitingForRelease, so CardReleasedEvent only follows a press on the same button. Counting
 * helpers report whether more cards may be chosen.
 */
using System;
using System.Linq;
using UnityEngine;

public class CardSlotPanel : MonoBehaviour
{
    #region Delegates

    public Action<Card> CardClickedEvent,
                        CardPressedEvent,
                        CardReleasedEvent;

    #endregion Delegates

    #region Inspector

    [SerializeField]
    private CardSlotButton[] _buttons;

    /// <summary>
    /// Slot of _buttons[0]; button i maps to slot FirstButtonSlotIndex + i in LevelCards.
    /// </summary>
    public int FirstButtonSlotIndex;

    #endregion Inspector

    #region Members

    /// <summary>
    /// Set on a press and cleared on the matching release, so a release without a press on the same
    /// button raises nothing.
    /// </summary>
    private bool isWaitingForRelease;
    private CardSlotButton selectedButton;

    /// <summary>
    /// Card flags for this panel, used for the Deck visibility check and the allowed-card count.
    /// </summary>
    [SerializeField]
    public CardFlag cardFlags;

    [SerializeField]
    private StretchGridLayout grid;

    [SerializeField]
    private UILayout layout;

    #endregion Members

    #region Properties

    /// <summary>
    /// The getter is true if any button is in edit mode; the setter applies the value to every
    /// button and refreshes each state at once instead of waiting for the next frame.
    /// </summary>
    public bool EditMode
    {
        get
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                CardSlotButton button = _buttons[i];

                if (button.EditMode)
                {
                    return true;
                }
            }

            return false;
        }
        set
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                CardSlotButton button = _buttons[i];
                button.EditMode = value;
                button.UpdateState();
            }
        }
    }

    public Card SelectedCard
    {
        get { return selectedButton != null ? selectedButton.Card : null; }
    }

    public CardSlotButton SelectedButton
    {
        get { return selectedButton; }
        set { selectedButton = value; }
    }

    #endregion Properties

    #region Unity

    /// <summary>
    /// Applies the current play state before subscribing, so edit mode is right even if the FSM
    /// changed before this panel started.
    /// </summary>
    public void Start()
    {
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            OnPlayStateChanged(null, Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentState);
            Singleton<MainGUIFSM>.Instance.GridFSM.StateChanged += OnStateChanged;
            Singleton<MainGUIFSM>.Instance.PlayFSM.StateChanged += OnPlayStateChanged;
        }

        for (int i = 0; i < _buttons.Length; i++)
        {
            CardSlotButton button = _buttons[i];
            button.Slot = FirstButtonSlotIndex + i;
            button.ClickEvent += OnCardSlotButtonClick;
            button.PressEvent += OnCardSlotButtonPressed;
            button.ReleaseEvent += OnCardSlotButtonReleased;
        }
    }

    /// <summary>
    /// Leaving the grid FSM's "TargetSpell" state drops the selection, which returns the selected
    /// button to its normal state.
    /// </summary>
    private void OnStateChanged(State fromState, State toState)
    {
        if (fromState != null && fromState.Name == "TargetSpell")
        {
            SelectedButton = null;
        }
    }

    /// <summary>
    /// A null state counts as not editing. The grid and layout are repositioned because the change
    /// can alter which states and widgets are shown.
    /// </summary>
    private void OnPlayStateChanged(State fromState, State toState)
    {
        EditMode = toState != null && toState.Name == "TrollSelect";

        if (grid != null)
        {
            grid.Reposition();
        }

        if (layout != null)
        {
            layout.Reposition();
        }
    }

    /// <summary>
    /// Sets the Panel back-reference that buttons need for selection and visibility checks, then
    /// loads cards only if both singletons already exist.
    /// </summary>
    public void OnEnable()
    {
        LevelCards.CardAdded += OnCardSelected;
        Deck.CardAdded += OnCardAdded;

        for (int i = 0; i < _buttons.Length; i++)
        {
            CardSlotButton button = _buttons[i];
            button.Panel = this;
        }

        if (Singleton<LevelCards>.HasInstance() && Singleton<Deck>.HasInstance())
        {
            InitializeButtonUnlocks();
        }
        else
        {
            Log.Warn("GUI.Card", "LevelCards and Deck is not instanced before Card Slot Panel.", gameObject);
        }
    }

    /// <summary>
    /// Takes each button's card from LevelCards at its absolute slot. Example: with
    /// FirstButtonSlotIndex 4, _buttons[1] gets GetCard(5).
    /// </summary>
    private void InitializeButtonUnlocks()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            CardSlotButton button = _buttons[i];

            if (button == null)
            {
                continue;
            }

            button.Card = Singleton<LevelCards>.Instance.GetCard(i + FirstButtonSlotIndex);
        }
    }

    /// <summary>
    /// A button stays active when its slot is unlocked, or in edit mode while the Deck holds any
    /// card with this panel's flags.
    /// </summary>
    private void UpdateActiveButtons()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            CardSlotButton button = _buttons[i];

            if (button == null)
            {
                continue;
            }

            NGUITools.SetActive(button.gameObject, button.IsSlotUnlocked || EditMode && ContainsAnyCards());
        }
    }

    /// <summary>
    /// Only cards that unlock a slot (Unlock.Slot of 0 or more) cause the cards to be reloaded.
    /// </summary>
    private void OnCardAdded(Card card)
    {
        if (card.Desc.Unlock.Slot > -1)
        {
            InitializeButtonUnlocks();
        }
    }

    /// <summary>
    /// Clearing the selection keeps a stale selected button from showing when the panel comes back.
    /// </summary>
    public void OnDisable()
    {
        LevelCards.CardAdded -= OnCardSelected;
        Deck.CardAdded -= OnCardAdded;

        SelectedButton = null;
    }

    /// <summary>
    /// Ignores slots outside this panel. Example: with FirstButtonSlotIndex 5 and three buttons,
    /// slots 5 to 7 are accepted and slot 6 goes to _buttons[1]; selected false empties it.
    /// </summary>
    private void OnCardSelected(Card card, int slot, bool selected)
    {
        if (slot < FirstButtonSlotIndex || slot >= FirstButtonSlotIndex + _buttons.Length)
        {
            return;
        }

        int relativeSlotIndex = slot - FirstButtonSlotIndex;
        _buttons[relativeSlotIndex].Card = selected ? card : null;
    }

    /// <summary>
    /// A button with no card and no shop item does nothing, and neither does one the tutorial
    /// hides.
    /// </summary>
    private void OnCardSlotButtonClick(CardSlotButton button)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        if (button.Card == null && button.ShopItem == null && button.CardResourceShopItem == null)
        {
            return;
        }

        if (!TutorialPanel.IsGUIElementVisible(button.ButtonId))
        {
            return;
        }

        if (button.EditMode)
        {
            OnCardSlotButtonEditClick(button);
        }
        else
        {
            OnCardSlotButtonCardClick(button);
        }
    }

    /// <summary>
    /// A locked slot that can be bought opens the shop at its item. Otherwise the card is
    /// deselected in LevelCards, and only on success is it removed from GameProgress and marked for
    /// saving.
    /// </summary>
    private void OnCardSlotButtonEditClick(CardSlotButton button)
    {
        if (button.ShopItem != null && button.LockedStateCanBeBought.IsOn)
        {
            Analytics.LogEvent("OpenShop", "Source", button.Name);
            Singleton<ShopInventory>.Instance.HighlightAndScroll(this, button.ShopItem);
        }
        else if (button.Card != null)
        {
            Card card = button.Card;
            if (Singleton<LevelCards>.Instance.SelectCard(card, -1, false))
            {
                Singleton<GameProgress>.Instance.RemoveSelectedCard(card.Desc);
                Singleton<GameProgress>.Instance.SetDirty();
            }
        }
    }

    /// <summary>
    /// Returns while recharging, when the card can't be afforded and no resource can be bought, or
    /// when the tutorial hides the button. An unaffordable card with a buyable resource opens the
    /// shop instead; otherwise the button becomes selected and CardClickedEvent is raised.
    /// </summary>
    private void OnCardSlotButtonCardClick(CardSlotButton button)
    {
        if (button.IsRecharging)
        {
            return;
        }

        if (!button.CanAffordCard && !button.CanResourceBeBought)
        {
            return;
        }

        if (!TutorialPanel.IsGUIElementVisible(button.ButtonId))
        {
            return;
        }

        if (!button.CanAffordCard && button.CanResourceBeBought)
        {
            Analytics.LogEvent("OpenShop", "Source", button.Name);
            Singleton<ShopInventory>.Instance.HighlightAndScroll(this, button.CardResourceShopItem);
            return;
        }

        SelectedButton = button;

        if (CardClickedEvent != null)
        {
            if (button.Card != null)
            {
                CardClickedEvent(button.Card);
            }
            else
            {
                Log.ErrorNullRef("GUI.Card", "SelectedButton.Card", this);
            }
        }
        else
        {
            Log.Warn("GUI.Card", "Noone is listening to CardSlotPanel.CardClickedEvent.", gameObject);
        }
    }

    /// <summary>
    /// Only outside edit mode and only for a button not already selected; a second press on the
    /// selected button is ignored.
    /// </summary>
    private void OnCardSlotButtonPressed(CardSlotButton button)
    {
        if (!enabled || !gameObject.activeInHierarchy || button.Card == null)
        {
            return;
        }

        if (!TutorialPanel.IsGUIElementVisible(button.ButtonId))
        {
            return;
        }

        if (!button.EditMode && SelectedButton != button)
        {
            isWaitingForRelease = true;

            SelectedButton = button;

            if (CardPressedEvent != null)
            {
                CardPressedEvent(button.Card);
            }
            else
            {
                Log.Warn("GUI.Card", "Noone is listening to CardSlotPanel.CardPressedEvent.", gameObject);
            }
        }
    }

    /// <summary>
    /// Requires the same button and a pending press, so one release raises CardReleasedEvent at
    /// most once.
    /// </summary>
    private void OnCardSlotButtonReleased(CardSlotButton button)
    {
        if (!enabled || !gameObject.activeInHierarchy || button.Card == null)
        {
            return;
        }

        if (button.EditMode || SelectedButton != button || !isWaitingForRelease)
        {
            return;
        }

        isWaitingForRelease = false;

        SelectedButton = null;

        if (CardReleasedEvent != null)
        {
            CardReleasedEvent(button.Card);
        }
        else
        {
            Log.Warn("GUI.Card", "Noone is listening to CardSlotPanel.CardReleasedEvent.", gameObject);
        }
    }

    public bool AreAnyCardsSelected()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            CardSlotButton button = _buttons[i];
            if (button.Card != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Both limits apply. Example: 4 allowed cards, 3 unlocked slots and 3 selected gives false.
    /// </summary>
    public bool CanMoreCardsBeSelected()
    {
        int allowedCount = AllowedCardsCount;
        int unlockedSlots = UnlockedSlotsCount;
        int selectedCount = SelectedSlotsCount;
        return selectedCount < allowedCount && selectedCount < unlockedSlots;
    }

    private int SelectedSlotsCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < _buttons.Length; i++)
            {
                CardSlotButton button = _buttons[i];
                if (button.Card != null)
                {
                    count++;
                }
            }

            return count;
        }
    }

    private int UnlockedSlotsCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < _buttons.Length; i++)
            {
                CardSlotButton button = _buttons[i];
                if (button.IsSlotUnlocked)
                {
                    count++;
                }
            }

            return count;
        }
    }

    /// <summary>
    /// Counts the cards LevelCards allows for this panel's flags.
    /// </summary>
    private int AllowedCardsCount
    {
        get { return Singleton<LevelCards>.Instance.FindAllowedCards(cardFlags).ItemCount(); }
    }

    /// <summary>
    /// True when the Deck holds any card with this panel's flags; a Deck instance must exist.
    /// </summary>
    public bool ContainsAnyCards()
    {
        return Singleton<Deck>.Instance.Contains(cardFlags);
    }

    #endregion Unity
}
