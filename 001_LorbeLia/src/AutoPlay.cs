/*
 * Runs an unattended play-through loop. A click toggles a coroutine that turns on the debug cheats
 * and then plays each stage in Stages in order, repeating the list forever. For each stage it
 * starts play and polls PlayFSM until the troll selection state. It then forces the pre-play
 * state, waits for the play state and selects the configured cards. While the play state lasts it
 * spawns random trolls every two seconds; afterwards it clears the stage and sends MainFSM to the
 * menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoPlay : Singleton<AutoPlay>
{
	public FSM MainFSM;

	public FSM PlayFSM;

	public State TrollSelectState;

	public State PrePlayState;

	public State PlayState;

	public int MaxTrollCount;

	public List<StageDesc> Stages;

	public CardDesc[] SelectedCardDescs;

	/// <summary>
	/// Set while the Play coroutine runs; a second click stops every coroutine of this component,
	/// including any WaitForState pollers.
	/// </summary>
	private bool playing;

	public void OnClick()
	{
		// Clicks are ignored entirely while the debug camera is active.
		if (Singleton<DebugCamera>.Instance.IsDebug)
		{
			return;
		}

		if (!playing)
		{
			StartCoroutine(Play());
			playing = true;
		}
		else
		{
			StopAllCoroutines();
			playing = false;
		}
	}

	public Coroutine WaitForState(FSM fsm, State state)
	{
		return StartCoroutine(DoWaitForState(fsm, state));
	}

	private IEnumerator DoWaitForState(FSM fsm, State state)
	{
		// Polls until the FSM reports the given state, so the wait never ends if that state is
		// never reached.
		while (fsm.CurrentState != state)
		{
			yield return WaitForSeconds(1.0f);
		}
	}

	private IEnumerator Play()
	{
		Singleton<DebugSettings>.Instance.GodMode = true;
		Singleton<DebugSettings>.Instance.InfiniteFood = true;
		Singleton<DebugSettings>.Instance.LowTrollCooldowns = true;
		Singleton<DebugSettings>.Instance.LowSpellCooldowns = true;
		yield return null;

		// Never exits on its own; only the StopAllCoroutines call in OnClick ends the loop.
		while (true)
		{
			foreach (StageDesc stage in Stages)
			{
				yield return StartCoroutine(PlayLevel(stage));
			}
		}
	}

	private IEnumerator PlayLevel(StageDesc stage)
	{
		PausableSingleton<Stage>.Instance.Current = stage;
		PausableSingleton<Stage>.Instance.Play(false);
		yield return WaitForState(PlayFSM, TrollSelectState);
		yield return WaitForSeconds(2.0f);

		PlayFSM.Go(PrePlayState);
		yield return WaitForState(PlayFSM, PlayState);

		foreach (CardDesc cardDesc in SelectedCardDescs)
		{
			// Each card is added to the deck first so that Find can return the matching Card to
			// pass to SelectCard.
			Singleton<Deck>.Instance.AddCard(cardDesc);
			Card card = Singleton<Deck>.Instance.Find(cardDesc);
			Singleton<LevelCards>.Instance.SelectCard(card, -1, true);
		}

		while (PlayFSM.CurrentState == PlayState)
		{
			// Adds 25 food on every two-second pass of this loop.
			PausableSingleton<Stage>.Instance.Food.UpdateValueAndApparentDelta(25);

			if (PausableSingleton<Stage>.Instance.Registry.GetEntities<Troll>().Count < MaxTrollCount)
			{
				Grid gridSize = PausableSingleton<Stage>.Instance.Field.Size;
				// The last two columns are excluded: with a width of 10, x falls in 0..7, while y
				// can be any row.
				int x = Mathf.FloorToInt(Random.value * (gridSize.x - 2));
				int y = Mathf.FloorToInt(Random.value * (gridSize.y));
				Grid grid = new Grid(x, y);

				// Picks an index from 0 to 20 and counts down through TrollRegistry.Items; index 0
				// takes the first item, and an index past the end of the registry leaves trollDesc
				// null, so no troll is spawned this pass.
				int trollIndex = Mathf.FloorToInt(Random.value * 21);
				TrollDesc trollDesc = null;
				foreach (TrollDesc td in TrollRegistry.Items)
				{
					if (--trollIndex < 0)
					{
						trollDesc = td;
						break;
					}
				}

				if (trollDesc != null)
				{
					PausableSingleton<Stage>.Instance.AddTroll(
						grid,
						trollDesc,
						false,
						-1 /* no lifetime */);
				}
			}

			yield return WaitForSeconds(2.0f);
		}

		yield return WaitForSeconds(2.0f);
		PausableSingleton<Stage>.Instance.DestroyAll();
		MainFSM.Go("Menu");
	}
}
