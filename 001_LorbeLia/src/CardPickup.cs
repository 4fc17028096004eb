/*
 * Runs the pickup sequence for card rewards. A pooled GUI marker tracks each reward in the world.
 * Picking one up grows the card preview from the marker's spot to the centre, flips it and waits
 * for a click. Go starts a pickup only when none is running, because IsBusy stays set from Pickup
 * until ResetPickup, which that click triggers. Markers stay in CardPickupGuis until they are
 * picked up or until PickupRestOfCards grants all remaining rewards to the deck at once.
 */
using System;
using System.Collections.Generic;
using LorbeLia.CardPreview;
using UnityEngine;

public class CardPickup : Singleton<CardPickup>
{
    #region Inspector

    [SerializeField] private GameObject content;
    [SerializeField] private TweenAlpha alphaTween;
    [SerializeField] private CardPreviewPanel cardPreview;

    [SerializeField] private GameObject cardPickupGUI;

    [SerializeField] private float positionTweenDuration = 0.6f;

    [SerializeField] private float cardPickupGUISCale = .2f;

    [Audio]
    [SerializeField] private string pickupAudio;
    #endregion

    /// <summary>
    /// Holds the markers still on screen; each is returned to the pool when it leaves this list.
    /// </summary>
    [NonSerialized] public List<GameObject> CardPickupGuis = new List<GameObject>();

    [NonSerialized] private Transform smallCard;

    [NonSerialized] private CardReward cardReward;

    [NonSerialized] private bool isBusy;

    [NonSerialized] private bool waitingForClickToGoAway;

    public CardReward CardReward
    {
        get { return cardReward; }
        set { cardReward = value; }
    }

    public bool WaitingForClickToGoAway
    {
        get { return waitingForClickToGoAway; }
        set { waitingForClickToGoAway = value; }
    }

    public bool IsBusy
    {
        get { return isBusy; }
        set { isBusy = value; }
    }

    protected override void Initialize()
    {
		cardPreview.SetActive(false);
        NGUITools.SetActive(content, false);
    }

    /// <summary>
    /// Each remaining marker's reward goes to the deck and the marker goes back to the pool. The
    /// list is cleared after the loop, so indexing stays valid during it.
    /// </summary>
    public void PickupRestOfCards()
    {
        for (int i = 0; i < CardPickupGuis.Count; i++)
        {
            var card = CardPickupGuis[i];
            CardReward desc = card.GetComponent<CardPickupGUI>().Reward.GetComponent<PickableReward>().Card;
            Singleton<Deck>.Instance.AddCardReward(desc);

            PoolService.Put(cardPickupGUI, card);
        }
        CardPickupGuis.Clear();
    }

    public void Pickup(CardReward reward, GameObject guiCard)
    {
        ResetPickup();
        
        IsBusy = true;
        CardReward = reward;

        var guiCardTransform = guiCard.transform;
        CardPickupGUI cardPickupGUI = guiCardTransform.GetComponent<CardPickupGUI>();
        // Clearing Reward stops the marker's Update from following the world model before the
        // marker goes back to the pool.
        cardPickupGUI.Reward = null;
        cardPickupGUI.Stop();

        cardPreview.CanBeNew = false;
        // The preview starts at the marker's position at cardPickupGUISCale, 0.2 by default;
        // ScaleCard then tweens it to the centre at scale 1.
        cardPreview.Content.transform.position = guiCardTransform.position;
        cardPreview.Content.transform.localScale = Vector3.one*cardPickupGUISCale;
        cardPreview.UpdateLayout(CardReward.Card, false, false);
        cardPreview.SetActive(true);

        NGUITools.SetActive(content, true);
        alphaTween.PlayForward();

        // Removing the marker here keeps PickupRestOfCards from granting this reward a second
        // time.
        CardPickupGuis.Remove(guiCardTransform.gameObject);
        // "this." is needed because the local of the same name holds the marker's component, not
        // the pool prefab.
        PoolService.Put(this.cardPickupGUI, guiCardTransform.gameObject);

        ScaleCard();
        Singleton<Sound>.Instance.Play(pickupAudio);
    }

    private void ScaleCard()
    {
        TweenPosition positionTween = TweenPosition.Begin(cardPreview.Content, positionTweenDuration, Vector3.zero);
        positionTween.ignoreTimeScale = false;
        positionTween.method = UITweener.Method.EaseInOut;

        // The scale tween runs 0.1 s longer than the position tween (0.7 s against 0.6 s by
        // default), so Flip fires only after the card has arrived. Both tweens follow
        // Time.timeScale.
        TweenScale scaleTween = TweenScale.Begin(cardPreview.Content, positionTweenDuration + 0.1f, Vector3.one);
        scaleTween.ignoreTimeScale = false;
        scaleTween.method = UITweener.Method.EaseInOut;
        scaleTween.SetOnFinished(new EventDelegate(Flip) {oneShot = true});
    }

    public void OnClickCardPreview()
    {
        // Clicks are ignored until Finished has run, so the card cannot be dismissed
        // mid-animation.
        if (WaitingForClickToGoAway)
        {
            ResetPickup();
        }
    }


    private void ResetPickup()
    {
        NGUITools.SetActive(content, false);
        cardPreview.SetActive(false);
        cardPreview.Content.transform.localScale = Vector3.one;
        cardPreview.IsPickup = false;
        WaitingForClickToGoAway = false;
        IsBusy = false;
    }

    private void Flip()
    {
        // Snaps scale and position to their end values, so the flip starts from an exact state.
        cardPreview.Content.transform.localScale = Vector3.one;
        cardPreview.Content.transform.localPosition = Vector3.zero;
        cardPreview.Flip(new EventDelegate(HalfWaySwap) {oneShot = true});
    }

    private void HalfWaySwap()
    {
        cardPreview.HalfWaySwap(new EventDelegate(Finished) {oneShot = true});

    }

    private void Finished()
    {
        cardPreview.Finished();
        WaitingForClickToGoAway = true;
        cardPreview.IsPickup = true;
    }


    /// <summary>
    /// The marker is parented to this object and placed at the reward model's GUI-mapped position;
    /// its own Update keeps it there every frame.
    /// </summary>
    public GameObject CreateCardPickupGUI(Pickable pickableReward)
    {
        GameObject cardPickupGui = PoolService.Get(cardPickupGUI, transform);

        CardPickupGUI pickupGui = cardPickupGui.GetComponent<CardPickupGUI>();
        pickupGui.Reward = pickableReward;
        pickupGui.Play();

        cardPickupGui.transform.position = PickupEffects.ToGuiCoords(pickableReward.Model.position);

        CardPickupGuis.Add(cardPickupGui);
        return cardPickupGui;
    }

    public static bool Go(CardReward card, GameObject child)
    {
        if (! Singleton<CardPickup>.Instance.IsBusy)
        {
            Singleton<CardPickup>.Instance.Pickup(card, child);
            return true;
        }
        return false;
    }
}
