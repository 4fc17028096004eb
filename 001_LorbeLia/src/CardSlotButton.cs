/*
 * Drives one card slot button from an ordered list of CardSlotButtonState objects, each holding
 * its own widgets and a predicate. Every frame, Update refreshes cached flags (affordability,
 * visibility, forced card, tutorial visibility and highlight), then UpdateState picks the first
 * state whose predicate holds, hides the old state's widgets and shows the new one's.
 * Subscriptions made in Start also refresh caches between frames when decks, quests, food, levels
 * or tutorial elements change. Clicks and presses are filtered by the current state and forwarded
 * through ClickEvent, PressEvent and ReleaseEvent to the owning CardSlotPanel. CardSlotButtonState
 * shows either a cost or a charge count for the card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardSlotButton : BehaviourExt
{
    #region Delegates

    /// <summary>
    /// Raised by OnClick and OnPress after their state checks; CardSlotPanel subscribes to all
    /// three in its Start.
    /// </summary>
    public Action<CardSlotButton> ClickEvent,
                                  PressEvent,
                                  ReleaseEvent;

    #endregion Delegates

    #region Inspector

    [SerializeField]
    private UIPanel panel;

    [SerializeField]
    private Transform content;

    [SerializeField]
    private BoxCollider2D boxCollider;

    [SerializeField]
    private GUIElementId buttonId;

    [SerializeField]
    private ShopItemDesc shopItem;

    [SerializeField]
    private ShopItemDesc cardResourceShopItem;

    /// <summary>
    /// Local position given to content while the selected or tutorial-highlight-selected state is
    /// current; otherwise content returns to startingOffset.
    /// </summary>
    [SerializeField]
    private Vector3 selectedOffset;

    [SerializeField]
    private GameObject questIcon;

    /// <summary>
    /// Each state is a serialized group of widgets; Awake assigns its ShouldBeOn predicate and its
    /// place in the priority list.
    /// </summary>
    [SerializeField]
    private CardSlotButtonState forcedState;

    [SerializeField]
    private CardSlotButtonState enabledState;

    [SerializeField]
    private CardSlotButtonState selectedState;

    [SerializeField]
    private CardSlotButtonState disabledState;

    [SerializeField]
    private CardSlotButtonState cantAffordState;

    [SerializeField]
    private CardSlotButtonState lockedState;

    [SerializeField]
    private CardSlotButtonState lockedStateCanBeBought;

    [SerializeField]
    private CardSlotButtonState tutorialDisabledState;

    [SerializeField]
    private CardSlotButtonState tutorialHighlightSelectedState;

    [SerializeField]
    private CardSlotButtonState tutorialHightlightedState;

    #endregion Inspector

    #region Members

    /// <summary>
    /// State last chosen by UpdateState; null when no predicate holds, which hides content outside
    /// edit mode.
    /// </summary>
    private CardSlotButtonState currentState;
    private List<CardSlotButtonState> states;

    [NonSerialized]
    private bool started;

    [NonSerialized]
    private bool slotUnlocked;

    /// <summary>
    /// The cached flags are filled by the Cache methods in Update and OnEnable and by event
    /// handlers, so the state predicates only read fields.
    /// </summary>
    [NonSerialized]
    private bool canAffordCardCache;

    [NonSerialized]
    private bool canBeVisibleCache;

    [NonSerialized]
    private bool isTutorialGUIElementVisibleCache;

    [NonSerialized]
    private bool isTutorialGUIElementHighlightedCache;

    [NonSerialized]
    private bool isForcedCache;

    /// <summary>
    /// Captured in Awake before any selected offset is applied, so it is the resting position of
    /// content.
    /// </summary>
    private Vector3 startingOffset;

    [NonSerialized]
    private int slot;

    #endregion Members

    #region Properties

    public int Slot
    {
        get { return slot; }
        // Re-queries the Deck on every assignment; CardSlotPanel.Start sets this to
        // FirstButtonSlotIndex plus the button's array index.
        set
        {
            slot = value;
            slotUnlocked = Singleton<Deck>.Instance.IsSlotUnlocked(Slot);
        }
    }

    public ShopItemDesc CardResourceShopItem
    {
        get { return cardResourceShopItem; }
        set { cardResourceShopItem = value; }
    }

    public ShopItemDesc ShopItem
    {
        get { return shopItem; }
        set { shopItem = value; }
    }

    public CardSlotPanel Panel { get; set; }

    public CardSlotButtonState CantAffordState
    {
        get { return cantAffordState; }
    }

    public CardSlotButtonState LockedState
    {
        get { return lockedState; }
    }

    public CardSlotButtonState LockedStateCanBeBought
    {
        get { return lockedStateCanBeBought; }
    }

    public Card Card { get; set; }

    private bool ContainsCard
    {
        get { return Card != null && Card.Desc != null; }
    }

    public bool IsQuest
    {
        get { return Card != null && Card.Desc != null && Card.Desc.IsQuest; }
    }

    public bool EditMode { get; set; }
    public bool PrePlay { get; set; }
    public bool Ending { get; set; }

    /// <summary>
    /// Reports Progress.Full in edit mode, for an empty slot or when no Stage exists, so the
    /// cooldown overlay then stays empty.
    /// </summary>
    private Progress RechargeProgress
    {
        get { return !EditMode && ContainsCard && PausableSingleton<Stage>.HasInstance() ? PausableSingleton<Stage>.Instance.GetRechargeProgress(Card) : Progress.Full; }
    }

    public bool IsRecharging
    {
        get { return !EditMode && ContainsCard && PausableSingleton<Stage>.HasInstance() && !PausableSingleton<Stage>.Instance.GetRechargeProgress(Card).Done; }
    }

    #endregion Properties

    #region Unity

    /// <summary>
    /// Stage is reached here without a HasInstance check, so a Stage must exist when Start runs;
    /// OnDestroy does check it.
    /// </summary>
    protected void Start()
    {
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            Singleton<MainGUIFSM>.Instance.PlayFSM.StateChanged += PlayFSMOnStateChanged;
        }

        TutorialPanel.GUIElementVisibilityChangedEvent += OnGUIElementVisibilityChanged;
        QuestService.QuestUpdated += QuestServiceOnQuestUpdated;
        // Update returns early until this is set.
        started = true;
        Deck.CardAdded += OnCardAdded;
        PausableSingleton<Stage>.Instance.Food.ApparentChanged += OnApparentFoodChanged;
        Stage.LevelChangedEvent += OnLevelChanged;
    }

    /// <summary>
    /// Removes every handler added in Start; Stage is checked first because it can be destroyed
    /// before this button.
    /// </summary>
    protected void OnDestroy()
    {
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            Singleton<MainGUIFSM>.Instance.PlayFSM.StateChanged -= PlayFSMOnStateChanged;
        }

        TutorialPanel.GUIElementVisibilityChangedEvent -= OnGUIElementVisibilityChanged;
        QuestService.QuestUpdated -= QuestServiceOnQuestUpdated;
        Deck.CardAdded -= OnCardAdded;
        if (PausableSingleton<Stage>.HasInstance())
        {
            PausableSingleton<Stage>.Instance.Food.ApparentChanged -= OnApparentFoodChanged;
        }

        Stage.LevelChangedEvent -= OnLevelChanged;
    }

    /// <summary>
    /// PrePlay and Ending come from the play FSM's state name and feed ShouldDisabledBeOn.
    /// </summary>
    private void PlayFSMOnStateChanged(State fromState, State toState)
    {
        PrePlay = toState.Name == "PrePlay";
        Ending = toState.Name == "Ending";
    }

    private void QuestServiceOnQuestUpdated(QuestDesc questDesc)
    {
        UpdateQuestIcon();
    }

    private void UpdateQuestIcon()
    {
        NGUITools.SetActive(questIcon, IsQuest);
    }

    private void OnLevelChanged(LevelDesc levelDesc)
    {
        CacheForced();
    }

    private void OnApparentFoodChanged(int food, bool immediate)
    {
        CacheCanAfford();
    }

    private void CacheTutorial()
    {
        isTutorialGUIElementVisibleCache = TutorialPanel.IsGUIElementVisible(ButtonId);
        isTutorialGUIElementHighlightedCache = TutorialPanel.IsGUIElementHighlighted(ButtonId);
    }

    private void CacheCanAfford()
    {
        canAffordCardCache = Card != null && Card.CanAfford;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this reads (slot has a card, or the Deck holds any card
    /// of the panel's flags) and the tutorial element is visible. Example: an empty slot whose
    /// panel flags match no deck card is never visible.
    /// </summary>
    private void CacheCanBeVisible()
    {
        canBeVisibleCache = (ContainsCard || Singleton<Deck>.HasInstance() && Panel != null && Singleton<Deck>.Instance.Contains(Panel.cardFlags)) && isTutorialGUIElementVisibleCache;
    }

    private void CacheForced()
    {
        // True when the current level lists this card's desc among its ForcedCards; only
        // ShouldForcedBeOn reads it.
        isForcedCache = Card != null && Card.Desc != null && PausableSingleton<Stage>.Instance.Level != null && PausableSingleton<Stage>.Instance.Level.ForcedCards.Contains(Card.Desc);
    }

    /// <summary>
    /// Marks this slot unlocked when the added card unlocks exactly this slot, then recomputes
    /// visibility because the deck now holds another card.
    /// </summary>
    private void OnCardAdded(Card card)
    {
        if (card.Desc.Unlock.Slot == Slot)
        {
            slotUnlocked = true;
        }

        CacheCanBeVisible();
    }

    /// <summary>
    /// Slots 0 to 4 and slot 8 count as unlocked regardless of the deck. Example: slot 6 stays
    /// locked until the Deck reports it or a card with Unlock.Slot 6 is added.
    /// </summary>
    public bool IsSlotUnlocked
    {
        get { return slotUnlocked || Slot < 5 || Slot == 8; }
    }

    /// <summary>
    /// Compares against the current hierarchy state so NGUITools.SetActive is only called on an
    /// actual change.
    /// </summary>
    private void SetActive(bool toggle)
    {
        if (toggle != content.gameObject.activeInHierarchy)
        {
            NGUITools.SetActive(content.gameObject, toggle);
        }
    }

    /// <summary>
    /// The list order is the priority, because UpdateState takes the first state whose predicate
    /// holds. For example a selected, affordable card matches both selectedState and enabledState,
    /// and selectedState wins; a recharging card that can't be afforded shows cantAffordState
    /// rather than disabledState; a locked slot that can be bought shows LockedStateCanBeBought
    /// before lockedState.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        startingOffset = content.localPosition;
        states = new List<CardSlotButtonState>
        {
            tutorialDisabledState,
            tutorialHighlightSelectedState,
            tutorialHightlightedState,
            forcedState,
            cantAffordState,
            disabledState,
            selectedState,
            enabledState,
            LockedStateCanBeBought,
            lockedState
        };
        // Unlike the other predicates this ignores canBeVisibleCache, and being first in the list
        // it overrides every other state while the tutorial hides this element.
        tutorialDisabledState.ShouldBeOn = () => !isTutorialGUIElementVisibleCache;
        tutorialHighlightSelectedState.ShouldBeOn = ShouldTutorialHighlightSelectedBeOn;
        tutorialHightlightedState.ShouldBeOn = ShouldTutorialHighlightBeOn;
        forcedState.ShouldBeOn = ShouldForcedBeOn;
        cantAffordState.ShouldBeOn = ShouldNotEnoughResourcesBeOn;
        enabledState.ShouldBeOn = ShouldEnabledBeOn;
        selectedState.ShouldBeOn = ShouldSelectedBeOn;
        disabledState.ShouldBeOn = ShouldDisabledBeOn;
        LockedStateCanBeBought.ShouldBeOn = ShouldLockedCanBeBoughtBeOn;
        lockedState.ShouldBeOn = ShouldLockedBeOn;
    }

    private bool ShouldSelectedBeOn()
    {
        return !EditMode && ContainsCard && Panel != null && Panel.SelectedButton == this && canBeVisibleCache;
    }

    private bool ShouldLockedCanBeBoughtBeOn()
    {
        return EditMode && !ContainsCard && CanSlotBeBought && canBeVisibleCache;
    }

    private bool ShouldLockedBeOn()
    {
        return EditMode && !ContainsCard && !IsSlotUnlocked && canBeVisibleCache;
    }

    private bool ShouldNotEnoughResourcesBeOn()
    {
        return !EditMode && ContainsCard && !CanAffordCard && canBeVisibleCache;
    }

    private bool ShouldDisabledBeOn()
    {
        return !EditMode && ContainsCard && canBeVisibleCache && (IsRecharging || PrePlay || Ending);
    }

    private bool ShouldEnabledBeOn()
    {
        // Two routes: in edit mode, an unlocked slot that isn't for sale; in any mode, an
        // affordable card. Both require visibility.
        return (EditMode && IsSlotUnlocked && !CanSlotBeBought && canBeVisibleCache) || (CanAffordCard && canBeVisibleCache);
    }

    private bool ShouldTutorialHighlightBeOn()
    {
        return !EditMode && ContainsCard && canBeVisibleCache && isTutorialGUIElementHighlightedCache;
    }

    private bool ShouldTutorialHighlightSelectedBeOn()
    {
        // Needs both the selection and the tutorial highlight; placed before
        // tutorialHightlightedState so a selected highlighted button keeps the selected offset.
        return ShouldSelectedBeOn() && ShouldTutorialHighlightBeOn();
    }

    private bool ShouldForcedBeOn()
    {
        return EditMode && ContainsCard && isForcedCache && canBeVisibleCache;
    }

    /// <summary>
    /// Reacts only to this button's own element id.
    /// </summary>
    private void OnGUIElementVisibilityChanged(GUIElementId elementId, GUIElementVisibility visibility)
    {
        if (elementId != ButtonId)
        {
            return;
        }

        CacheTutorial();
        UpdateState();
        UpdateQuestIcon();
    }

    /// <summary>
    /// Caches are refreshed before UpdateState because every state predicate reads them.
    /// </summary>
    public void Update()
    {
        if (!started)
        {
            return;
        }

        CacheCanAfford();
        CacheCanBeVisible();
        CacheForced();
        CacheTutorial();
        UpdateState();
        UpdateQuestIcon();
    }

    /// <summary>
    /// A state switch turns the old state off and the new one on, then the old state hides only the
    /// widgets the new state doesn't share. After that, whether or not the state changed, the
    /// current state's sprite, cooldown, label, layout, position and collider are refreshed.
    /// </summary>
    public void UpdateState()
    {
        if (states != null && states.Count > 0)
        {
            CardSlotButtonState newState = null;
            for (int i = 0; i < states.Count; i++)
            {
                CardSlotButtonState state = states[i];
                if (state != null && state.ShouldBeOn != null && state.ShouldBeOn())
                {
                    newState = state;
                    break;
                }
            }

            if (newState != currentState)
            {
                if (currentState != null)
                {
                    currentState.IsOn = false;
                }

                CardSlotButtonState oldState = currentState;
                currentState = newState;
                if (currentState != null)
                {
                    currentState.IsOn = true;
                }

                // oldState.IsOn is already false here, so its UpdateLayout deactivates its
                // unshared widgets; the new state's widgets are shown by UpdateLayout() below.
                if (oldState != null)
                {
                    oldState.UpdateLayout(currentState);
                }
            }
        }
        else
        {
            Debug.LogError("Could not find states", this);
        }

        if (currentState != null)
        {
            SetActive(true);
            currentState.UpdateSpriteName(Card);
            currentState.UpdateCooldown(GetCooldownProgress());
            currentState.UpdateLabel(Card);
            currentState.UpdateLayout();

            content.localPosition = (currentState == selectedState || currentState == tutorialHighlightSelectedState) ? selectedOffset : startingOffset;
            // The collider is off in both disabled states, so the button receives no input while
            // shown as disabled.
            ToggleCollider(currentState != disabledState && currentState != tutorialDisabledState);
        }
        else if (currentState == null && !EditMode)
        {
            SetActive(false);
            ToggleCollider(false);
        }
    }

    private void ToggleCollider(bool isActive)
    {
        boxCollider.enabled = isActive;
    }

    /// <summary>
    /// OnEnable runs before Start on the first enable, so Panel can still be null and visibility
    /// then depends only on ContainsCard.
    /// </summary>
    public void OnEnable()
    {
        CacheCanAfford();
        CacheCanBeVisible();
        CacheForced();
        CacheTutorial();
    }

    /// <summary>
    /// Clearing currentState makes the next UpdateState treat any chosen state as a change and
    /// apply its layout again.
    /// </summary>
    public void OnDisable()
    {
        if (currentState != null)
        {
            currentState.IsOn = false;
            currentState.UpdateLayout();
            currentState = null;
        }
    }

    /// <summary>
    /// Converts recharge progress into a fill amount: Percent 0.25 gives 0.75, while a finished
    /// recharge (1) or a value outside [0, 1) gives 0.
    /// </summary>
    private float GetCooldownProgress()
    {
        if (RechargeProgress.Percent >= 0 && RechargeProgress.Percent < 1)
        {
            return 1 - RechargeProgress.Percent;
        }

        return 0;
    }

    /// <summary>
    /// isPressed true is the press and false the release; a press is dropped while recharging or
    /// unaffordable, a release is always forwarded once the state checks pass.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        // Only disabledState is checked here; in tutorialDisabledState the collider is already
        // off.
        if (currentState == null || currentState == disabledState)
        {
            Log.Info("GUI.Card", "Cant press button as it is not in a good state.", this);
            return;
        }

        if (isPressed)
        {
            if (IsRecharging == true || !CanAffordCard)
            {
                return;
            }

            if (PressEvent != null)
            {
                PressEvent(this);
            }
            else
            {
                Log.Warn("GUI.Card", ErrorCode.NoListeners, "Noone is listening to PressEvent.", "PressEvent", this);
            }
        }
        else
        {
            if (ReleaseEvent != null)
            {
                ReleaseEvent(this);
            }
            else
            {
                Log.Warn("GUI.Card", ErrorCode.NoListeners, "Noone is listening to ReleaseEvent.", "ReleaseEvent", this);
            }
        }
    }

    private bool CanSlotBeBought
    {
        get { return !IsSlotUnlocked && CanBeBought; }
    }

    /// <summary>
    /// Needs a shop item that isn't deactivated, an unlocked shop and the item listed in the
    /// ShopInventory; GameProgress and ShopInventory must exist when this is read.
    /// </summary>
    private bool CanBeBought
    {
        get
        {
            return ShopItem != null &&
                !ShopItem.Deactivated &&
                Singleton<GameProgress>.Instance.ShopUnlocked &&
                Singleton<ShopInventory>.Instance.Items.Contains(ShopItem);
        }
    }

    /// <summary>
    /// CardSlotPanel uses this to open the shop instead of selecting a card that can't be afforded.
    /// </summary>
    public bool CanResourceBeBought
    {
        get
        {
            return CardResourceShopItem != null &&
                !CardResourceShopItem.Deactivated &&
                Singleton<GameProgress>.Instance.ShopUnlocked &&
                Singleton<ShopInventory>.Instance.Items.Contains(CardResourceShopItem);
        }
    }

    public bool CanAffordCard
    {
        get { return canAffordCardCache; }
    }

    public GUIElementId ButtonId
    {
        get { return buttonId; }
    }

    /// <summary>
    /// Affordability isn't checked here; CardSlotPanel decides what an unaffordable click does. The
    /// click sound plays before listeners run.
    /// </summary>
    public void OnClick()
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        if (currentState == null || currentState == disabledState)
        {
            Log.Info("GUI.Card", "Cant click button as it is not in a good state.", this);
            return;
        }

        if (IsRecharging)
        {
            return;
        }

        ClickSound.Play();

        if (ClickEvent != null)
        {
            ClickEvent(this);
        }
        else
        {
            Log.Warn("GUI.Card", ErrorCode.NoListeners, "Noone is listening to ClickEvent.", "ClickEvent", this);
        }
    }

    #endregion Unity
}

/// <summary>
/// Holds the widgets of one visual state. ShouldBeOn is assigned by CardSlotButton.Awake, IsOn is
/// set by UpdateState, and wasOn records what was last applied so repeated calls change nothing.
/// </summary>
[Serializable]
public class CardSlotButtonState
{
    #region Inspector

    [SerializeField]
    private UISprite sprite;

    [SerializeField]
    private UISprite cooldown;

    [SerializeField]
    private List<UIWidget> widgets;

    [SerializeField]
    private IntLabel label;

    [SerializeField]
    private IntLabel chargesLabel;

    #endregion Inspector

    private bool wasOn;

    public List<UIWidget> Widgets
    {
        get { return widgets; }
    }

    public Func<bool> ShouldBeOn { get; set; }

    public bool IsOn { get; set; }

    public void UpdateCooldown(float amount)
    {
        if (cooldown != null)
        {
            cooldown.fillAmount = amount;
        }
    }

    public void UpdateSpriteName(Card card)
    {
        // A null card passes a null sprite name; a non-null card needs a Desc and Preview.
        UpdateSpriteName(card != null ? card.Desc.Preview.SlotButtonSpriteName : null);
    }

    public string SpriteName
    {
        get { return sprite != null ? sprite.spriteName : string.Empty; }
    }

    private void UpdateSpriteName(string spriteName)
    {
        if (sprite != null && sprite.spriteName != spriteName)
        {
            sprite.UpdateSpriteName(spriteName);
        }
    }

    /// <summary>
    /// Only UISprite widgets take the fill amount; other widget types in the list are skipped.
    /// </summary>
    public void UpdateFillAmount(float fillAmount)
    {
        for (int i = 0; i < widgets.Count; i++)
        {
            UIWidget widget = widgets[i];

            UISprite spriteWidget = widget as UISprite;
            if (spriteWidget != null)
            {
                spriteWidget.fillAmount = fillAmount;
            }
        }
    }

    /// <summary>
    /// The cost label is hidden through alpha when cost is 0 or less, and the charges label is
    /// deactivated, so only one of the two shows.
    /// </summary>
    private void UpdateCost(int cost)
    {
        if (label != null)
        {
            ToggleAlpha(cost > 0, label.Label);
            label.Value = cost;
        }

        if (chargesLabel != null)
        {
            ToggleWidget(false, chargesLabel.Label);
        }
    }

    private void UpdateCharges(int charges)
    {
        if (label != null)
        {
            ToggleAlpha(false, label.Label);
        }

        if (chargesLabel != null)
        {
            ToggleWidget(charges > 0, chargesLabel.Label);
            chargesLabel.Value = charges;
        }
    }

    /// <summary>
    /// Acts only on a change from wasOn, so calling UpdateLayout() every frame causes no repeated
    /// SetActive calls.
    /// </summary>
    private void Toggle(bool toggle)
    {
        if (toggle != wasOn)
        {
            ToggleWidgets(toggle, widgets);

            ToggleWidget(toggle, sprite);
            ToggleWidget(toggle, cooldown);

            if (label != null)
            {
                ToggleAlpha(toggle, label.Label);
            }

            wasOn = toggle;
        }
    }

    /// <summary>
    /// Called on the outgoing state with the incoming one. It toggles only the widgets, sprite,
    /// cooldown and charges label the incoming state doesn't share, so shared pieces stay active
    /// and don't flicker. Example: if both states use the same sprite, that sprite is left alone.
    /// </summary>
    public void UpdateLayout(CardSlotButtonState currentState)
    {
        List<UIWidget> widgetsToToggle = new List<UIWidget>();
        widgetsToToggle.AddRange(widgets);
        if (currentState != null)
        {
            widgetsToToggle.RemoveAll(widget => currentState.widgets.Contains(widget));
        }

        if (currentState == null || sprite != currentState.sprite)
        {
            widgetsToToggle.Add(sprite);
        }

        if (label != null)
        {
            // The cost label is hidden through alpha rather than deactivated, and only when the
            // incoming state has no label or a different one.
            if (currentState == null || currentState.label == null || currentState.label != null && label.Label != currentState.label.Label)
            {
                ToggleAlpha(IsOn, label.Label);
            }
        }

        if (currentState == null || cooldown != currentState.cooldown)
        {
            widgetsToToggle.Add(cooldown);
        }

        if (currentState == null || chargesLabel != currentState.chargesLabel)
        {
            if (chargesLabel != null && chargesLabel.Label != null)
            {
                widgetsToToggle.Add(chargesLabel.Label);
            }
        }

        ToggleWidgets(IsOn, widgetsToToggle);
        // Keeps wasOn in step so a later UpdateLayout() sees no change.
        wasOn = IsOn;
    }

    public void UpdateLayout()
    {
        Toggle(IsOn);
    }

    private static void ToggleWidgets(bool toggle, List<UIWidget> components)
    {
        for (int i = 0; i < components.Count; i++)
        {
            ToggleWidget(toggle, components[i]);
        }
    }

    /// <summary>
    /// Skips null widgets and widgets already in the requested active state.
    /// </summary>
    private static void ToggleWidget(bool toggle, UIWidget component)
    {
        if (component != null && component.gameObject.activeSelf != toggle)
        {
            NGUITools.SetActive(component.gameObject, toggle);
        }
    }

    /// <summary>
    /// Hides through alpha while the GameObject stays active.
    /// </summary>
    private static void ToggleAlpha(bool toggle, UIWidget component)
    {
        if (component != null)
        {
            component.alpha = toggle ? 1 : 0;
        }
    }

    /// <summary>
    /// Trolls always show cost; spells show charges while any remain, otherwise cost; other cards
    /// and empty slots clear both labels. Example: a spell with 2 charges shows 2 on chargesLabel
    /// and sets the cost label's alpha to 0.
    /// </summary>
    public void UpdateLabel(Card card)
    {
        if (card == null)
        {
            UpdateCost(0);
            UpdateCharges(0);
        }
        else if (card.Desc.IsFlag(CardFlag.Troll))
        {
            UpdateCost(card.Cost);
        }
        else if (card.Desc.IsFlag(CardFlag.Spell))
        {
            if (card.Charges > 0)
            {
                UpdateCharges(card.Charges);
            }
            else
            {
                UpdateCost(card.Cost);
            }
        }
        else
        {
            UpdateCost(0);
            UpdateCharges(0);
        }
    }
}
