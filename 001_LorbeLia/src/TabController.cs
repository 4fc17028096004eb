using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one page of a tabbed panel at a time, with its tab toggled on.
/// </summary>
public class TabController : MonoBehaviour
{
	[SerializeField] private List<UIToggle> tabs;
	[SerializeField] private List<GameObject> pages;

	public int SelectedIndex { get; private set; }

	/// <summary>
	/// A tab's button shows the tab's page.
	/// </summary>
	public void SelectClickedTab()
	{
		SelectTab(tabs.FindIndex(tab => tab.gameObject == UIButton.current.gameObject));
	}

	public void SelectTab(int index)
	{
		SelectedIndex = index;
		for (int i = 0; i < pages.Count; i++)
		{
			NGUITools.SetActive(pages[i], i == index);
			tabs[i].value = i == index;
		}
	}
}
