/*
 * On Start adds count copies of prefab under the grid's object; a count of zero or less adds none.
 */
using UnityEngine;

public class TestList : MonoBehaviour
{
	[SerializeField] private GameObject prefab;
	[SerializeField] private UIGrid grid;
	[SerializeField] private int count;

	public void Start()
	{
		for (var i = 0; i < count; i++)
		{
			NGUITools.AddChild(grid.gameObject, prefab);
		}
	}
}
