/*
 * Turns grid, background and card-slot input into gameplay actions by driving the grid FSM through
 * states such as Normal, TrollPressed, TargetAbility, TargetSpell, PlaceTroll, SellTroll and
 * UpgradeTroll. A press starts a drag or selects a troll, a release acts according to the current
 * state, and a finished action returns the FSM to Normal. OnStateChanged undoes selection when the
 * FSM leaves the targeting and placement states, so each Go("Normal") also clears the matching
 * panel or troll. The isDown, isBackgroundDown and ignoreRelease flags carry state from a press to
 * its release and to PausableUpdate, which picks up items while input is held.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes input and controls gui and gameplay accordingly
/// </summary>
public class MainGuiConnect : PausableSingleton<MainGuiConnect>
{
    [SerializeField]
    CardSlotPanel spellSlotPanel;

    [SerializeField]
    CardSlotPanel trollSlotPanel;
    public CardSlotPanel TrollSlotPanel { get { return this.trollSlotPanel; } }
    Troll selectedTroll;
    FSM gridFSM;
    /// <summary>
    /// Set when a press has already acted, so the following release is skipped; any drag or hover
    /// clears it, so a release after moving still acts.
    /// </summary>
    bool ignoreRelease;
    public bool IgnoreRelease { get { return ignoreRelease; } private set { ignoreRelease = value; } }
    bool isDown;
    public bool IsDown { get { return isDown; } private set { isDown = value; } }
    bool isBackgroundDown;
    public bool IsBackgroundDown { get { return isBackgroundDown; } private set { isBackgroundDown = value; } }

    [SerializeField]
    string placementAudioItemName;

    [SerializeField]
    string failAudioItemName;

    #region Cached singleton references

    /// <summary>
    /// Null when the troll panel has no card selected.
    /// </summary>
    CardDesc SelectedTrollCardDesc
    {
        get
        {
            Card card = trollSlotPanel.SelectedCard;

            return (card != null) ? card.Desc : null;
        }
    }

    #endregion Cached singleton references

    public void Start()
    {
        // GridClick events are static, so the handlers are removed again in OnDestroy.
        GridClick.GridHover += OnGridHover;
        GridClick.GridPressed += OnGridPressed;
        GridClick.GridReleased += OnGridReleased;
        GridClick.GridDragged += OnGridDragged;
        GridClick.BackgroundPressed += OnBackgroundPressed;
        GridClick.BackgroundReleased += OnBackgroundReleased;

        this.gridFSM = Singleton<MainGUIFSM>.Instance.GridFSM;
        this.gridFSM.StateChanged += OnStateChanged;
        this.gridFSM.FlagChanged += OnFlagChanged;
        // Removing first keeps a second Start from adding the handler twice.
        Stage.LevelEndedEvent -= StageOnLevelEndedEvent;
        Stage.LevelEndedEvent += StageOnLevelEndedEvent;
    }

    void OnDestroy()
    {
        GridClick.GridHover -= OnGridHover;
        GridClick.GridPressed -= OnGridPressed;
        GridClick.GridReleased -= OnGridReleased;
        GridClick.GridDragged -= OnGridDragged;
        GridClick.BackgroundPressed -= OnBackgroundPressed;
        GridClick.BackgroundReleased -= OnBackgroundReleased;
        Stage.LevelEndedEvent -= StageOnLevelEndedEvent;
    }


    void StageOnLevelEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
    {
        ClearSelection();
    }

    /// <summary>
    /// Hover is handled as a drag, so hovering also clears ignoreRelease.
    /// </summary>
    void OnGridHover(Grid grid)
    {
        OnGridDragged(grid);
    }

    /// <summary>
    /// A troll is selectable only while its special ability is ready.
    /// </summary>
    bool IsTrollSelectable(Troll troll)
    {
        TrollAI ai = troll.GetComponent<TrollAI>();
        return ai.IsSpecialAbilityReady;
    }

    /// <summary>
    /// The ability fires only when the tutorial allows the grid, but the troll is deselected and
    /// the FSM returns to Normal either way.
    /// </summary>
    void FireAbility(Grid grid)
    {
        // Fire ability

        if (SelectedTroll != null)
        {
            if (Singleton<TutorialPanel>.Instance.InInteractionArea(grid))
            {
                SelectedTroll.AI.OnAbility(grid);
            }
            SelectTroll(null, true);
        }
        this.gridFSM.Go("Normal");
    }

    /// <summary>
    /// Going to Normal first lets OnStateChanged clear the spell panel before the spell is used;
    /// the panel is cleared again for the case where no card was selected.
    /// </summary>
    void FireSpell(Grid grid)
    {
        Card card = SelectedSpellCard;
        if (card != null)
        {
            this.gridFSM.Go("Normal");
            PausableSingleton<Stage>.Instance.UseSpell(grid, card);
        }

        spellSlotPanel.SelectedButton = null;
    }

    Card SelectedSpellCard { get { return spellSlotPanel.SelectedCard; } }

    public Troll SelectedTroll { get { return selectedTroll; } private set { selectedTroll = value; } }

    void OnGridPressed(Grid grid, int id)
    {
        // Presses are ignored while everything is paused, and IsDown keeps its value.
        if (PausableCoroutineBehaviour.PauseAll)
        {
            return;
        }

        ignoreRelease = false;

        // A pickup under the pointer consumes the press, while a pickable within the pickup radius
        // of the grid marks the release to be ignored.
        if (this.gridFSM.CurrentStateName == "Normal" || Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentState.Name == "Ending")
        {
            var pickableService = Singleton<PickableService>.Instance;
            if (pickableService.PickupOnPress(Singleton<Layout>.Instance.MouseToWorld()))
            {
                return;
            }

            this.isDown = true;

            // Abort edge case selection if something is moving to a grid
            if (PausableSingleton<Stage>.Instance.Registry.GetPickables(
                PausableSingleton<Stage>.Instance.Field.ToWorld(grid), Constants.Instance.PickablePickupRadius).Count > 0)
            {
                ignoreRelease = true;
                return;
            }
        }

        // In placement or spell targeting, a press starts dragging the selected card.
        if (this.gridFSM.CurrentStateName == "PlaceTroll" && SelectedTrollCardDesc != null)
        {
            Singleton<Drag>.Instance.DragCard(SelectedTrollCardDesc);
        }

        if (this.gridFSM.CurrentStateName == "TargetSpell" && this.SelectedSpellCard != null)
        {
            Singleton<Drag>.Instance.DragCard(SelectedSpellCard.Desc);
        }

        Troll troll = PausableSingleton<Stage>.Instance.Registry != null ? PausableSingleton<Stage>.Instance.Registry.GetSomeTroll(grid) : null;
        // Selecting on press jumps straight to TargetAbility; ignoreRelease stops the same release
        // from firing the ability unless the pointer moves first.
        if (this.gridFSM.CurrentStateName == "Normal" && troll != null && IsTrollSelectable(troll))
        {
            ignoreRelease = true;
            SelectTroll(troll, true);

            if (SelectedTroll != null)
            {
                this.gridFSM.Go("TargetAbility");
                Singleton<Drag>.Instance.DragSpecialAbility(SelectedTroll.GetComponent<TrollAI>().SpecialAbility);
            }
        }
    }

    public void OnGridReleased(Grid grid, int id)
    {
        // An id of -2 is handled as a cancel that deselects and returns to Normal.
        var downPressed = id == -2;
        this.isDown = false;

        if (ignoreRelease)
        {
            ignoreRelease = false;
            return;
        }

        var currentStateName = this.gridFSM.CurrentStateName;

        Singleton<Drag>.Instance.StopDrag();

        // The troll on the released grid may be null, and each branch that uses it checks for that
        // or compares it with SelectedTroll.
        Troll troll = PausableSingleton<Stage>.Instance.Registry.GetSomeTroll(grid);

        if (downPressed)
        {
            SelectTroll(null, true);
            this.gridFSM.Go("Normal");
        }
        else if (currentStateName == "TrollPressed")
        {
            string loggingContext = "TrollPressed";
            if (SelectedTroll == null && troll == null)
            {
                Log.ErrorNullRef("Input", loggingContext + " Both troll at this grid (" + grid + ") and selected troll is null", this);

                SelectTroll(null, true);
                this.gridFSM.Go("Normal");
                return;
            }

            // Releasing on the selected troll fires a self-targeted ability at once; for any other
            // ability the player now picks a target.
            if (troll == SelectedTroll)
            {
                if (SelectedTroll != null && IsTrollSelectable(SelectedTroll))
                {
                    if (SelectedTroll.GetComponent<TrollAI>().SpecialAbility.Desc.Target == AbilityTarget.Self)
                    {
                        FireAbility(grid);
                    }
                    else
                    {
                        this.gridFSM.Go("TargetAbility");
                        Singleton<Drag>.Instance.DragSpecialAbility(SelectedTroll.GetComponent<TrollAI>().SpecialAbility);
                    }
                }
            }
            else
            {
                // Releasing on another grid fires the ability there.
                FireAbility(grid);
            }
        }
        else if (currentStateName == "TargetAbility")
        {
            // Releasing on the selected troll cancels when its ability cannot fire on itself;
            // releasing on any other grid fires it.
            if (troll != null && troll == SelectedTroll && !SelectedTroll.AI.SpecialAbilityCanFireOnSelf)
            {
                SelectTroll(null, true);
                this.gridFSM.Go("Normal");
            }
            else
            {
                FireAbility(grid);
            }
        }
        else if (currentStateName == "TargetSpell")
        {
            FireSpell(grid);
        }
        else if (currentStateName == "Normal")
        {
            // The FSM leaves Normal only if SelectTroll succeeds; releasing on an empty grid
            // leaves the state at Normal.
            SelectTroll(troll, true);

            if (SelectedTroll != null)
            {
                this.gridFSM.Go("TargetAbility");
                Singleton<Drag>.Instance.DragSpecialAbility(SelectedTroll.GetComponent<TrollAI>().SpecialAbility);
            }
        }
        else if (currentStateName == "PlaceTroll")
        {
            if (SelectedTrollCardDesc != null)
            {
                AddTroll(SelectedTrollCardDesc, grid);
            }
            else
            {
                LogErrorNullRef("Input", "SelectedTrollCardDesc");
            }
        }
        else if (currentStateName == "SellTroll")
        {
            // With no troll, or an unsellable one, the FSM stays in SellTroll so the player can
            // try another grid.
            if (troll != null && !troll.Desc.Unsellable)
            {
                PausableSingleton<Stage>.Instance.SellTroll(troll);
                this.gridFSM.Go("Normal");
            }
        }
        else if (currentStateName == "UpgradeTroll")
        {
            if (troll != null)
            {
                troll.SendMessage("OnUpgrade");
                this.gridFSM.Go("Normal");
            }
        }
    }

    public void OnGridDragged(Grid grid)
    {
        if (ignoreRelease)
        {
            ignoreRelease = false;
        }

        var currentStateName = this.gridFSM.CurrentStateName;

        if (currentStateName == "TrollPressed")
        {
            if (this.SelectedTroll != null)
            {
                this.gridFSM.Go("TargetAbility");
                Singleton<Drag>.Instance.DragSpecialAbility(this.SelectedTroll.GetComponent<TrollAI>().SpecialAbility);
            }
        }
    }

    /// <summary>
    /// Auto pickup runs each update when the Deck allows it; while the grid or background is held,
    /// items under the pointer are picked up as well.
    /// </summary>
    protected override void PausableUpdate()
    {
        if (Singleton<Deck>.HasInstance() && Singleton<Deck>.Instance.AutoPickup)
        {
            var pickables = PausableSingleton<Stage>.Instance.Registry.GetAllPickables();
            for (int i = 0; i < pickables.Count; i++)
            {
                var pickable = pickables[i];
                if (pickable.ReadyForAutoPickup)
                {
                    Log.Info("Pickup", pickable + " is ready for auto pickup", pickable);
                    if (pickable.PickUp())
                    {
                        Singleton<PickupEffects>.Instance.PlayPickupEffect(pickable);
                    }
                    else
                    {
                        Log.Info("Pickup", "Could not pickup " + pickable, null);
                    }
                }
            }
        }

        if (IsDown || IsBackgroundDown)
        {
            var pickableService = Singleton<PickableService>.Instance;
            pickableService.PickupOnDown(Singleton<Layout>.Instance.MouseToWorld());
        }
    }

    /// <summary>
    /// Returns true only when a new troll becomes selected. Passing the current troll changes
    /// nothing and returns false, while a troll that is not selectable or is blocked by the
    /// tutorial still deselects the previous one. For example, with troll A selected,
    /// SelectTroll(B) where B's ability is not ready sends OnSelected false to A and returns false.
    /// </summary>
    public bool SelectTroll(Troll troll, bool sendDeselectEvent)
    {
        if (troll != SelectedTroll)
        {
            if (SelectedTroll != null)
            {
                if (sendDeselectEvent)
                {
                    SelectedTroll.SendMessage("OnSelected", false, SendMessageOptions.DontRequireReceiver);
                }
                SelectedTroll = null;
            }

            if (troll != null && IsTrollSelectable(troll) && Singleton<TutorialPanel>.Instance.InteractionAllowed())
            {
                SelectedTroll = troll;
                SelectedTroll.SendMessage("OnSelected", true, SendMessageOptions.DontRequireReceiver);
                return true;
            }
        }

        return false;
    }

    void OnFlagChanged(string flagName, bool enabled)
    {
    }

    /// <summary>
    /// Leaving a targeting or placement state undoes its selection, whichever code called Go.
    /// </summary>
    void OnStateChanged(State fromState, State toState)
    {
        if (fromState.Name == "TargetAbility")
        {
            if (SelectedTroll != null)
            {
                SelectTroll(null, true);
            }
        }
        if (fromState.Name == "PlaceTroll")
        {
            trollSlotPanel.SelectedButton = null;
        }
        if (fromState.Name == "TargetSpell")
        {
            spellSlotPanel.SelectedButton = null;
        }
    }

    public void OnBackgroundReleased()
    {
        this.isBackgroundDown = false;
        this.isDown = false;
        ClearSelection();
    }

    void OnBackgroundPressed()
    {
        this.isBackgroundDown = true;
    }

    /// <summary>
    /// Pausing drops any targeting or placement through OnStateChanged.
    /// </summary>
    protected override void OnPaused()
    {
        this.gridFSM.Go("Normal");
    }

    public void OnSwipe(List<Grid> swipe)
    {
        if (PausableSingleton<Stage>.Instance.Registry != null)
        {
            for (int i = 0; i < swipe.Count; i++)
            {
                var grid = swipe[i];
                var troll = PausableSingleton<Stage>.Instance.Registry.GetSomeTroll(grid);
                // Uses the UnityEngine.Object bool conversion, so destroyed trolls are skipped.
                if (troll)
                {
                    troll.Cover(0.1f);
                }
            }
        }
    }

    public bool OnMultipleTap(Grid grid, int tapCount)
    {
        return true;
    }

    void OnEnable()
    {
        // Click and press share their handlers across both panels; each handler picks the state
        // from whether the card carries a spell.
        spellSlotPanel.CardClickedEvent += OnCardSlotClicked;
        spellSlotPanel.CardPressedEvent += OnCardPressed;
        spellSlotPanel.CardReleasedEvent += OnSpellCardReleased;

        trollSlotPanel.CardClickedEvent += OnCardSlotClicked;
        trollSlotPanel.CardPressedEvent += OnCardPressed;
        trollSlotPanel.CardReleasedEvent += OnTrollCardReleased;
    }

    void OnDisable()
    {
        spellSlotPanel.CardClickedEvent -= OnCardSlotClicked;
        spellSlotPanel.CardPressedEvent -= OnCardPressed;
        spellSlotPanel.CardReleasedEvent -= OnSpellCardReleased;

        trollSlotPanel.CardClickedEvent -= OnCardSlotClicked;
        trollSlotPanel.CardPressedEvent -= OnCardPressed;
        trollSlotPanel.CardReleasedEvent -= OnTrollCardReleased;
    }

    void OnSpellCardReleased(Card card)
    {
        spellSlotPanel.SelectedButton = null;
        Singleton<MainGUIFSM>.Instance.GridFSM.Go("Normal");

        // The spell is used only when the card is released over the layout; releasing elsewhere
        // just cancels.
        if (Singleton<Layout>.Instance.ContainsMouse())
        {
            Grid grid = Singleton<Layout>.Instance.MouseToGrid();
            PausableSingleton<Stage>.Instance.UseSpell(grid, card);
        }
        this.isBackgroundDown = false;
        Singleton<Drag>.Instance.StopDrag();
    }

    void OnCardPressed(Card card)
    {
        // A card with a Spell targets a spell, and any other card places a troll.
        string state = card.Desc.Spell != null ? "TargetSpell" : "PlaceTroll";
        Singleton<Drag>.Instance.DragCard(card.Desc);
        // Pressing a card of the mode already active keeps the state and leaves isBackgroundDown
        // unchanged.
        if (Singleton<MainGUIFSM>.Instance.GridFSM.CurrentStateName == state)
        {
            return;
        }
        Singleton<MainGUIFSM>.Instance.GridFSM.Go(state);
        // Marks input as held so that PausableUpdate picks up items while the card is dragged; the
        // release handlers reset it.
        this.isBackgroundDown = true;
    }

    void OnCardSlotClicked(Card card)
    {
        string state = card.Desc.Spell != null ? "TargetSpell" : "PlaceTroll";
        // Clicking a card of the active mode toggles that mode off.
        if (Singleton<MainGUIFSM>.Instance.GridFSM.CurrentStateName == state)
        {
            ClearSelection();
        }
        else
        {
            Singleton<MainGUIFSM>.Instance.GridFSM.Go(state);
            Singleton<Drag>.Instance.DragCard(card.Desc);
        }
    }

    void AddTroll(CardDesc cardDesc, Grid grid)
    {
        TrollDesc desc = cardDesc.Troll;

        float idleTime = Singleton<Drag>.Instance.TrollIdleTime;
        // Placement needs the tutorial to allow the grid, a troll on the card, a grid inside the
        // field and a non-null result from Stage.AddTroll; the card is used only on success.
        if (Singleton<TutorialPanel>.Instance.InInteractionArea(grid) && desc &&
            PausableSingleton<Stage>.Instance.Field.Contains(grid) &&
            PausableSingleton<Stage>.Instance.AddTroll(grid, desc, false, idleTime) != null)
        {
            Singleton<LevelStats>.Instance.UseCard(cardDesc);
            Singleton<Sound>.Instance.Play(placementAudioItemName);
        }
        else
        {
            Singleton<Sound>.Instance.Play(failAudioItemName);
        }

        // Selection is cleared after success and failure alike.
        ClearSelection();
    }

    void ClearSelection()
    {
        Singleton<Drag>.Instance.StopDrag();
        trollSlotPanel.SelectedButton = null;
        spellSlotPanel.SelectedButton = null;
        Singleton<MainGUIFSM>.Instance.GridFSM.Go("Normal");
    }

    void OnTrollCardReleased(Card card)
    {
        // The release adds the troll only while the FSM is still in PlaceTroll.
        if (Singleton<MainGUIFSM>.Instance.GridFSM.CurrentStateName == "PlaceTroll")
        {
            CardDesc cardDesc = card.Desc;
            Grid grid = Singleton<Layout>.Instance.MouseToGrid();
            AddTroll(cardDesc, grid);
        }
        this.isBackgroundDown = false;
    }
}
