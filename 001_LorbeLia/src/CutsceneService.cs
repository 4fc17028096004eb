using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Service that manages different cutscenes in the game.
/// </summary>
public class CutsceneService : ServiceSingleton<CutsceneService>
{
	[System.NonSerialized] private bool skipCurrentPage = false;

	[System.NonSerialized] private bool skipCutscene = false;

	/// <summary>
	/// A list of the cutscene content that is in the scene.
	/// </summary>
	[SerializeField] private readonly List<CutsceneContent> contents = new List<CutsceneContent>();

	/// <summary>
	/// Gets / sets whether or not to skip this cutscene.
	/// </summary>
	/// <value>The skip cutscene.</value>
	public bool SkipCutscene
	{
		get { return skipCutscene; }
		set { skipCutscene = value; }
	}

	/// <summary>
	/// Gets / sets whether or not to skip the current page of this cutscene.
	/// </summary>
	/// <value>The skip current page.</value>
	public bool SkipCurrentPage
	{
		get { return skipCurrentPage; }
		set { skipCurrentPage = value; }
	}

	public void AddCutsceneContent(CutsceneContent content)
	{
		contents.Add(content);
	}

	public void RemoveCutsceneContent(CutsceneContent cutsceneContent)
	{
		contents.Remove(cutsceneContent);
	}

	/// <summary>
	/// Play the speciified cutscene normally, i.e. allow skipping and auto-hide.
	/// </summary>
	/// <param name="desc">Desc.</param>
	public IEnumerator Play(CutsceneDesc desc)
	{
		// Both flags are cleared so a skip left from an earlier cutscene does not end this one.
		SkipCutscene = false;
		SkipCurrentPage = false;

		State oldState = null;
		if (Singleton<MainGUIFSM>.HasInstance())
		{
			// Remembers the GUI state so it can be restored after the cutscene.
			oldState = Singleton<MainGUIFSM>.Instance.MainFSM.CurrentState;
			var sceneLoader =
				new SceneLoad
				{
					FiniteStateMachine = desc.FSM,
					State = desc.State,
					Scene = desc.State
				};

			yield return StartCoroutine(sceneLoader.LoadAsync(this));
		}

		CutsceneContent content = contents.Find((CutsceneContent entry) => entry != null && entry.Desc == desc);

		// With FastSkip or no matching content, nothing plays and the GUI state is not restored.
		if (content == null || Singleton<DebugSettings>.Instance.FastSkip)
		{
			if (content == null)
			{
				Log.Error(
					"Cutscene",
					ErrorCode.Missing,
					string.Concat("CutsceneContent for ", desc, " could not be found among ", contents.Count, " cutscenes"),
					this);
			}
		}
		else
		{
			PlayCutsceneMusic(desc.Name);
			content.InitializePlaying();

			// Waits for the first page before fading in so no blank frame is shown.
			while (content.IsFirstPageLoading)
			{
				yield return null;
			}

			if (Singleton<FadeToBlack>.HasInstance())
			{
				yield return StartCoroutine(Singleton<FadeToBlack>.Instance.ShowGame());
			}

			// Each pass waits until the page is skipped; a cutscene skip ends both loops.
			while (!this.SkipCutscene)
			{
				if (content.PlayNextPage())
				{
					while (!this.SkipCurrentPage && !this.SkipCutscene)
					{
						yield return null;
					}
					// Reset so the next page does not skip at once.
					this.SkipCurrentPage = false;
				}
				else
				{
					break;
				}
			}

			if (Singleton<FadeToBlack>.HasInstance())
			{
				yield return StartCoroutine(Singleton<FadeToBlack>.Instance.HideGame());
			}

			content.FinalizePlaying();

			if (Singleton<MainGUIFSM>.HasInstance())
			{
				Singleton<MainGUIFSM>.Instance.MainFSM.Go(oldState);
			}

			StopCutsceneMusic();
		}
	}

	private void StopCutsceneMusic()
	{
		Singleton<Music>.Instance.StopMusic();
	}

	public void PlayCutsceneMusic(string music)
	{
		// The cutscene name is used as the music track name.
		Music.PlayMusic(
			Singleton<Music>.Instance.Volume,
			music);
	}
}
