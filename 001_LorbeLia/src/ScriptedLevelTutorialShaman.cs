/*
 * Scripts the shaman tutorial. Setup places four lightning shamans. A single viking then walks
 * along row 3 while all input and abilities are blocked. Once the viking reaches column 8, it is
 * paused and the shamans are highlighted and re-enabled so the player can zap it. After it dies,
 * the highlights, input limits and hidden sell button are restored, and the level carries on.
 */
using System.Collections;
using UnityEngine;

public class ScriptedLevelTutorialShaman : ScriptedLevel
{
	[SerializeField]
	private VikingDesc vikingDesc;

	/// <summary>
	/// The four shamans are kept so the tutorial can toggle their abilities and highlights as a
	/// group.
	/// </summary>
	private Troll zap0;
	private Troll zap1;
	private Troll zap2;
	private Troll zap3;

	protected override void OnLevelSetup()
	{
		zap0 = AddTroll(new Grid(2, 1), TrollRegistry.TrollShamanLightning);
		zap1 = AddTroll(new Grid(3, 2), TrollRegistry.TrollShamanLightning);
		zap2 = AddTroll(new Grid(1, 3), TrollRegistry.TrollShamanLightning);
		zap3 = AddTroll(new Grid(2, 4), TrollRegistry.TrollShamanLightning);
	}

	protected override void OnLevelStarted()
	{
		HideGUIElement(GUIElementId.SellButton);
	}

	protected override IEnumerator DoTutorial()
	{
		ShowMessage("A viking attacks", MessagePosition.Bottom);

		BlockInteractionArea();

		DisableAbilities(zap0);
		DisableAbilities(zap1);
		DisableAbilities(zap2);
		DisableAbilities(zap3);

		Viking viking = AddVikingToRow(3, vikingDesc);
		// Also exits if the viking dies early, so the loop cannot wait forever.
		while (viking.Grid.x > 8 && !viking.Dead)
		{
			yield return null;
		}

		ShowMessage("Zap the viking with your shaman", MessagePosition.Bottom);

		HighlightUnit(zap0);
		HighlightUnit(zap1);
		HighlightUnit(zap2);
		HighlightUnit(zap3);

		// Restricts input to cell (8, 3), where the viking in row 3 is stopped and paused.
		LimitInteractionArea(new Grid(8, 3));

		PauseUnit(viking);

		EnableAbilities(zap0);
		EnableAbilities(zap1);
		EnableAbilities(zap2);
		EnableAbilities(zap3);

		while (!viking.Dead)
		{
			yield return null;
		}

		ShowGUIElement(GUIElementId.SellButton);
		ResetUnitHighlight(zap0);
		ResetUnitHighlight(zap1);
		ResetUnitHighlight(zap2);
		ResetUnitHighlight(zap3);
		ClearInteractionArea();
		ResumeGameplay();

		ShowMessage("Defeat the remaining vikings", MessagePosition.Bottom);

		yield return WaitForSeconds(4.0f);

		HideMessage();

		// Calls Continue rather than Win, so the remaining vikings still have to be beaten.
		Continue();
	}
}
