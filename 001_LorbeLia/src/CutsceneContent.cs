/*
 * Owns the pages of one cutscene in a scene and steps through them for CutsceneService. Start
 * waits for the service to exist, rebuilds the page objects from Desc when a page prefab is set,
 * and registers itself with the service. In scenes whose name starts with "Cutscene" it plays the
 * cutscene twice, two seconds apart. The service then calls InitializePlaying, polls
 * IsFirstPageLoading, calls PlayNextPage once per page shown and ends with FinalizePlaying; each
 * step caches the following page ahead of time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the pages in a specific instance of a cutscene.
/// </summary>
public class CutsceneContent : MonoBehaviour
{
	[SerializeField] private UIPanel panel;

	[SerializeField] private CutsceneDesc desc;

	[SerializeField] private GameObject cutscenePagePrefab;

	[SerializeField] private GameObject anchorContent;

	[SerializeField] private UIWidget anchor;

	[SerializeField] private List<CutscenePage> pages = new List<CutscenePage>();

	private CutscenePage currentPage;

	/// <summary>
	/// Starts at -1, meaning no page has been played; PlayNextPage increments it before use.
	/// </summary>
	private int currentIndex = -1;

	public List<CutscenePage> Pages
	{
		get { return pages; }
	}

	public CutsceneDesc Desc
	{
		get { return desc; }
		set { desc = value; }
	}

	public GameObject PagePrefab
	{
		get { return cutscenePagePrefab; }
	}

	public int CurrentIndex
	{
		get { return currentIndex; }
		set { currentIndex = value; }
	}

	public bool HasMorePages
	{
		get { return CurrentIndex + 1 <= pages.Count; }
	}

	public void InitializePlaying()
	{
		CurrentIndex = -1;
		currentPage = null;
		LoadPage(0);
		// Page 0 is activated without animation because currentPage was just cleared.
		PlayPage(0);
	}

	public bool IsFirstPageLoading
	{
		get { return Pages[0].IsLoading; }
	}

	public void FinalizePlaying()
	{
		if (currentPage != null)
		{
			currentPage.Deactivate(false, null);
		}
	}

	public IEnumerator Start()
	{
		while (!Singleton<CutsceneService>.HasInstance())
		{
			yield return null;
		}

		// Create cutscene content
		if (PagePrefab != null)
		{
			foreach (CutscenePage cutscenePage in pages)
			{
				// Pages already serialized in the scene are destroyed and rebuilt from Desc, so
				// the list follows the descriptor's page order.
				Destroy(cutscenePage.gameObject);
			}
			pages.Clear();

			foreach (CutsceneDescPage cutscenePage in Desc.Pages)
			{
				CutscenePage page = CreateCutscenePage(cutscenePage);
				pages.Add(page);
			}
		}

		// Kick off this cutscene.
		Singleton<CutsceneService>.Instance.AddCutsceneContent(this);
		if (Application.loadedLevelName.StartsWith("Cutscene"))
		{
			yield return StartCoroutine(Singleton<CutsceneService>.Instance.Play(desc));
			yield return new WaitForSeconds(2.0f);
			yield return StartCoroutine(Singleton<CutsceneService>.Instance.Play(desc));
		}
	}

	public CutscenePage CreateCutscenePage(CutsceneDescPage cutscenePage)
	{
		var go = NGUITools.AddChild(anchorContent, cutscenePagePrefab);
		go.name = cutscenePage.Key;
		var page = go.GetComponent<CutscenePage>();

		page.UpdateFromDesc(this.anchor, cutscenePage);
		return page;
	}

	private void PlayPage(int index)
	{
		CutscenePage oldPage = currentPage;
		currentPage = pages[index];
		// A change of Key animates the switch, while consecutive pages sharing a key swap
		// instantly. The new page is activated from the old page's deactivation callback so the
		// two transitions run one after the other.
		bool animate = oldPage == null || currentPage.Key != oldPage.Key;
		if (oldPage != null)
		{
			oldPage.Deactivate(animate, delegate
				{
					currentPage.Activate(animate);
				});
		}
		else
		{
			currentPage.Activate(false);
		}
	}

	public void OnClick()
	{
		Singleton<CutsceneService>.Instance.SkipCurrentPage = true;
	}

	public void OnSkipCutscene()
	{
		Singleton<CutsceneService>.Instance.SkipCutscene = true;
	}

	public bool PlayNextPage()
	{
		CurrentIndex++;

		if (HasMorePages)
		{
			// Page 0 was already activated by InitializePlaying: the first call moves CurrentIndex
			// from -1 to 0, skips PlayPage and only preloads page 1.
			if (currentIndex > 0)
			{
				PlayPage(CurrentIndex);
			}
			LoadPage(CurrentIndex + 1);
			return true;
		}
		return false;
	}

	private void LoadPage(int index)
	{
		// Called with the index after the current page, so at the last page this returns without
		// loading anything.
		if (index >= pages.Count)
		{
			return;
		}

		CutscenePage page = pages[index];
		if (page == null)
		{
			Log.ErrorNullRef("Cutscene", "page", this);
			return;
		}
		page.Cache();
	}
}
