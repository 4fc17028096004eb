/*
 * Lets the player pick cards for a level from a grid and drop them from slots, keeping LevelCards
 * and saved GameProgress in step. When a stage level exists, OnEnable filters the grid to
 * multiplayer or singleplayer cards by stage type. A grid click toggles a card's selection. A slot
 * click only deselects, then refreshes that card's grid button.
 */
using UnityEngine;

// PickCardPanel
public class PickCardPanel : MonoBehaviour
{
  [SerializeField]
  private CardFlag type = default;

  [SerializeField]
  private CardSlotPanel cardSlotPanel = default;

  [SerializeField]
  private CardGrid cardGrid = default;

  public CardGrid CardGrid
  {
    get
    {
      return cardGrid;
    }
  }

  public void OnEnable()
  {
    // The grid is used without a null check, unlike the optional slot panel below.
    cardGrid.CardClick += OnCardClick;

    if (PausableSingleton<Stage>.HasInstance() && PausableSingleton<Stage>.Instance.Level != null)
    {
      // The two flags are always opposite, so exactly one card kind is shown.
      cardGrid.ShowMultiplayerCards = PausableSingleton<Stage>.Instance.Level.Stage.StageType == StageDesc.Type.Multiplayer;
      cardGrid.ShowSingleplayerCards = !(PausableSingleton<Stage>.Instance.Level.Stage.StageType == StageDesc.Type.Multiplayer);
    }

    if (cardSlotPanel != null)
    {
      cardSlotPanel.CardClickedEvent += OnCardSlotClick;
    }
  }

  public void OnDisable()
  {
    cardGrid.CardClick -= OnCardClick;

    if (cardSlotPanel != null)
    {
      cardSlotPanel.CardClickedEvent -= OnCardSlotClick;
    }
  }

  private void OnCardClick(CardButton cardButton)
  {
    // Forced, banned and premium cards cannot be toggled from the grid.
    if (cardButton.Forced || cardButton.Banned || cardButton.IsPremium)
    {
      return;
    }

    var card = cardButton.Card;
    // The click flips the current state: a selected card is deselected and an unselected one is
    // selected.
    var select = !Singleton<LevelCards>.Instance.IsCardSelected(card);

    // GameProgress changes only when LevelCards accepts the change.
    if (Singleton<LevelCards>.Instance.SelectCard(card, -1, select))
    {
      if (select)
      {
        if (!Singleton<GameProgress>.Instance.AddSelectedCard(card.Desc))
        {
          Log.Info("GUI.Card", "Could not add selected card: " + card, card.Desc);
        }
      }
      else
      {
        if (!Singleton<GameProgress>.Instance.RemoveSelectedCard(card.Desc))
        {
          Log.Info("GUI.Card", "Could not remove selected card: " + card, card.Desc);
        }
      }

      // Progress is marked dirty after any accepted change, even if the add or remove above
      // failed.
      Singleton<GameProgress>.Instance.SetDirty();
    }
  }

  private void OnCardSlotClick(Card card)
  {
    if (Singleton<LevelCards>.Instance.SelectCard(card, -1, false))
    {
      if (Singleton<GameProgress>.Instance.RemoveSelectedCard(card.Desc))
      {
        Singleton<GameProgress>.Instance.SetDirty();
      }
    }

    // The grid button refreshes even when the deselection was refused.
    cardGrid.UpdateCardButton(card);
  }
}
