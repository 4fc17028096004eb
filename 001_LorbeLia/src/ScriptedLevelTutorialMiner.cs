/*
 * Scripts the miner tutorial as one coroutine. The player picks up a single moonstone, places two
 * miner trolls and gathers food by swiping. Then the player places slingshot trolls to kill three
 * vikings, and the level is won. DoTutorial polls Stage.Instance food and time each frame, or uses
 * the base-class wait helpers between steps, and shows or hides bottom messages and card slots as
 * it goes. Setup hides both troll card slots before the tutorial begins.
 */
using System.Collections;
using UnityEngine;

public class ScriptedLevelTutorialMiner : ScriptedLevel
{
	/// <summary>
	/// Seconds after the first moonstone is added before the pickup hint and finger appear.
	/// </summary>
	private const float showPickupFoodMessageAfter = 1.3f;
	private const float showSwipeFoodMessageAfter = 5.0f;

	[SerializeField]
	private VikingDesc vikingDesc;

	[SerializeField]
	private DialogueDesc placedSecondMinerDialogueDesc;

	protected override void OnLevelSetup()
	{
		HideGUIElement(GUIElementId.TrollCardSlot0);
		HideGUIElement(GUIElementId.TrollCardSlot1);
	}

	protected override void OnLevelStarted()
	{
	}

	protected override IEnumerator DoTutorial()
	{
		HideCardSlot(TrollRegistry.TrollMiner);
		HideCardSlot(TrollRegistry.TrollSlingshot);

		// Show pickup food message and finger after a delay.
		Grid foodGrid = new Grid(5, 3);
		Pickable food = AddFood(foodGrid);
		bool fingerMessage = false;
		// Deadline in stage time. The hint appears once, guarded by fingerMessage, and only if
		// food is still below 25 when the deadline passes.
		float messageTime = Stage.Instance.Time + showPickupFoodMessageAfter;
		// Ends as soon as food reaches 25, whether or not the hint was ever shown.
		while (Stage.Instance.Food.Value < 25)
		{
			if (Stage.Instance.Time > messageTime && !fingerMessage)
			{
				// Pickup moonstone message.
				ShowMessage("Touch moonstones to pick them up", MessagePosition.Bottom);

				TutorialPanel.Instance.ShowPickable(food);
				fingerMessage = true;
			}

			yield return null;
		}

		HideMessage();
		TutorialPanel.Instance.HidePickable();

		ShowCardSlot(TrollRegistry.TrollMiner);
		yield return WaitForTrollCountToBePlaced(TrollRegistry.TrollMiner, 1, 3.0f);

		// Give the player some time to stare at their troll.
		yield return WaitForSeconds(3.0f);

		yield return WaitForSeconds(3.0f);
		// The gather message is skipped entirely if food already reached 50 during the earlier
		// waits.
		if (Stage.Instance.Food.Value < 50)
		{
			// Collect more food message.
			ShowMessage("Gather more moonstone", MessagePosition.Bottom);
			while (Stage.Instance.Food.Value < 50)
			{
				yield return null;
			}
		}

		HideMessage();

		yield return WaitForTrollCountToBePlaced(TrollRegistry.TrollMiner, 2, 3.0f);
		// Hides the miner card once two miners are placed, so it is no longer offered for the rest
		// of the level.
		HideCardSlot(TrollRegistry.TrollMiner);
		yield return WaitForSeconds(3f);

		AddFood(new Grid(3, 2));
		AddFood(new Grid(4, 3));
		AddFood(new Grid(5, 3));
		AddFood(new Grid(6, 4));
		AddFood(new Grid(7, 4));
		AddFood(new Grid(8, 5));

		ShowMessage("Swipe moonstones to pick them up", MessagePosition.Bottom);
		// Waits until food covers the slingshot's cost for index 0, so the player can afford the
		// card shown later.
		while (Stage.Instance.Food.Value < TrollRegistry.TrollSlingshot.GetFoodCost(0))
		{
			yield return null;
		}
		yield return WaitForSeconds(1.0f);
		HideMessage();

		Viking viking = AddVikingToRow(3, vikingDesc);
		yield return WaitForSeconds(3.0f);

		ShowCardSlot(TrollRegistry.TrollSlingshot);
		yield return WaitForTrollBeforePlacedInLane(TrollRegistry.TrollSlingshot, 3);

		yield return WaitForDeath(viking);

		// The second viking spawns only after the first one dies.
		Viking viking2 = AddVikingToRow(2, vikingDesc);
		yield return WaitForSeconds(3.0f);

		yield return WaitForTrollBeforePlacedInLane(TrollRegistry.TrollSlingshot, 2);

		ShowMessage("Defeat the remaining vikings", MessagePosition.Bottom);

		Viking viking3 = AddVikingToRow(3, vikingDesc);

		yield return WaitForDeath(viking2);

		yield return WaitForDeath(viking3);

		HideMessage();

		// Pause a moment. Player may be tapping fast to collect food or resources and do not want the next popup to show up right away.
		yield return WaitForSeconds(2.0f);

		Win();
	}

}
