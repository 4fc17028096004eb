/*
 * Debug list that rebuilds a grid item for each pooled object name each time it is enabled. Every
 * label shows the name with its instantiate count.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class InstantiatePanel : MonoBehaviour {
	
	[SerializeField]
	private GameObject prefab;
	
	[SerializeField]
	private StretchGridLayout grid;
	
	public void OnEnable() {
		SortedDictionary<string, int> entries = PoolService.InstantiateCount;
		List<KeyValuePair<string, int>> list = entries.ToList();
		// Sorts by count in ascending order, so the least-instantiated names come first.
		list.Sort(SortByValue);
		// Old items are destroyed before rebuilding, so the list never shows duplicate entries.
		grid.DestroyItems();
		foreach(KeyValuePair<string, int> pair in list) {
			GameObject go = grid.CreateItem(prefab);
			UILabel label = go.GetComponentInChildren<UILabel>();
			label.text = pair.Key + " (" + pair.Value + ")";
		}
		grid.Reposition();
	}
	
	private int SortByValue(KeyValuePair<string, int> x, KeyValuePair<string, int> y) { 
		return x.Value.CompareTo(y.Value);
	}
}
