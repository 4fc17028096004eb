/*
 * Scripts the slingshot tutorial. Setup places a troll with its abilities disabled and hides every
 * card slot. Vikings then arrive in rows 2 and 3 while the player is walked through placing
 * slingshots at cells (3, 2) and (3, 3). Interaction stays blocked until the second placement. The
 * level is won when all three vikings are dead.
 */
using System.Collections;
using UnityEngine;

public class ScriptedLevelTutorialSlingshot : ScriptedLevel
{
	[SerializeField]
	private VikingDesc vikingDesc;

	protected override void OnLevelSetup()
	{
		Troll emma = AddTroll(new Grid(2, 2), TrollRegistry.TrollEmma);
		DisableAbilities(emma);

		HideAllCardSlots();
	}

	protected override void OnLevelStarted()
	{
	}

	protected override IEnumerator DoTutorial()
	{
		BlockInteractionArea();
		HideCardSlot(TrollRegistry.TrollSlingshot);

		ShowMessage("The vikings are attacking", MessagePosition.Bottom);
		Viking viking1 = AddVikingToRow(2, vikingDesc);

		yield return WaitForSeconds(4.0f);

		yield return WaitForTrollBeforePlacedInGrid(TrollRegistry.TrollSlingshot, new Grid(3, 2));

		ShowMessage("TrollSlingshot will shoot down the vikings", MessagePosition.Bottom);

		yield return WaitForSeconds(4.0f);

		Viking viking2 = AddVikingToRow(3, vikingDesc);

		yield return WaitForTrollBeforePlacedInGrid(TrollRegistry.TrollSlingshot, new Grid(3, 3));

		ClearInteractionArea();
		ShowMessage("You lose if the vikings reach your village", MessagePosition.Bottom);

		yield return WaitForDeath(viking1);

		// The third viking spawns only after the first dies, so at most two are alive at once.
		Viking viking3 = AddVikingToRow(2, vikingDesc);

		ShowMessage("Defeat the remaining vikings", MessagePosition.Bottom);

		yield return WaitForDeath(viking2);

		yield return WaitForDeath(viking3);

		HideMessage();

		Win();
	}

}
