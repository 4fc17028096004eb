/*
 * Map button for a shop tutorial built around the magic starter kit bundle. Before the bundle is
 * bought, a click runs a scripted sequence; after it is bought, a click opens the shop item panel.
 * The sequence hides the map GUI, plays a dialogue, then highlights and scrolls the shop to the
 * bundle. It waits for the shop state machine to leave "Off" and then "On", shows and hides a
 * message in between, and plays a closing dialogue. EndShopTutorial unlocks the next stage and the
 * shop only if the bundle has been bought.
 */
using System.Collections;
using UnityEngine;

[SelectionBase]
public class ShopTutorialButton : MapTutorialButton<ShopTutorialButton>
{
	[SerializeField]
	private StageButton button;
	[SerializeField]
	private DialogueDesc preDialogue;
	[SerializeField]
	private DialogueDesc postDialogue;
	[SerializeField]
	private string messagePanelKey;
	[SerializeField]
	private string shopBoughtMessageKey;

	private bool IsShopItemBought
	{
		get { return Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.IsShopItemBought(ShopItemRegistry.Bundle_MagicStarterKit); }
	}

	protected override void InitializeService()
	{
		// Catches up on a bundle bought without finishing the tutorial: if Forest_6 is still
		// locked, the unlocks run at startup.
		if (IsShopItemBought && !Singleton<Campaign>.Instance.IsStageUnlocked(StageRegistry.Forest_6))
		{
			Singleton<ShopTutorialButton>.Instance.EndShopTutorial();
			Singleton<CampaignMapPanel>.Instance.OnShopUnlockLevelAfter();
		}

		Deck.CardAdded += OnCardAdded;
		if (Application.loadedLevelName == "Map")
		{
			Debug.Log("Update layout from button");
			button.UpdateLayout();
		}
	}

	protected override void OnDestroy()
	{
		Deck.CardAdded -= OnCardAdded;
		base.OnDestroy();
	}

	private void OnCardAdded(Card card)
	{
		// Only the starter kit's dummy card counts as the purchase signal here.
		if (card.Desc == CardRegistry.CardDummy_MagicStarterKit)
		{
			Singleton<MessagePanel>.Instance.Show(shopBoughtMessageKey, MessagePosition.Bottom);
			button.UpdateLayout();
		}
	}

	public void OnClick()
	{
		if (!IsShopItemBought)
		{
			StartCoroutine(StartTutorial());
		}
		else
		{
			Singleton<ShopInventory>.Instance.ShowShopItemPanel(this);
		}
	}

	private IEnumerator StartTutorial()
	{
		Singleton<MapPanel>.Instance.HideGUI();
		yield return ShowDialogue(preDialogue);
		Singleton<ShopInventory>.Instance.HighlightAndScroll(this, ShopItemRegistry.Bundle_MagicStarterKit);

		// Polls every frame until the player has actually opened the shop.
		while (Singleton<MainGUIFSM>.Instance.ShopFSM.CurrentState.name == "Off")
		{
			yield return null;
		}

		Singleton<MainGUIFSM>.Instance.MessageFSM.Go("On");
		Singleton<MessagePanel>.Instance.Show(messagePanelKey, MessagePosition.Bottom);

		// Then waits until the shop leaves "On", that is, until the player closes it.
		while (Singleton<MainGUIFSM>.Instance.ShopFSM.CurrentState.name == "On")
		{
			yield return null;
		}

		Singleton<MessagePanel>.Instance.Hide();
		yield return ShowDialogue(postDialogue);
		Singleton<MapPanel>.Instance.ShowGUI();
		EndShopTutorial();
	}

	public void EndShopTutorial()
	{
		// Closing the shop without buying ends the sequence with nothing unlocked, so a later
		// click starts the tutorial again.
		if (IsShopItemBought)
		{
			Singleton<Campaign>.Instance.UnlockNextStage(button.StageDesc);
			Singleton<ShopInventory>.Instance.Unlock();
			button.UpdateLayout();
		}
	}
}
