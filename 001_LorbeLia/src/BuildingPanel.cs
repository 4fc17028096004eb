/*
 * Fills this transform with one row per upgrade whose level is not zero, and rebuilds the list on
 * enable, on Start and on each UpgradeService.UpgradesChanged.
 */
using UnityEngine;
using TrollsModel;

public class BuildingPanel : MonoBehaviour
{
	#pragma warning disable 0649
	
	public GameObject entryPrefab;
	
	private void OnEnable()
	{
		UpdateList();
	}

	void UpdateList()
	{
		// If the service does not exist yet, the existing rows are left untouched.
		if (!UpgradeService.HasInstance()) return;
		
		// The old rows are removed before new ones are added so that rebuilding never duplicates
		// entries.
		for (int i = transform.childCount - 1; i >= 0; --i)
		{
			var child = transform.GetChild(i);
			Destroy(child.gameObject);
		}
		
		foreach (var level in UpgradeService.Instance.Upgrades.Upgrades.Values)
		{
			if (level.Level != 0)
			{
				GameObject entryObj = Instantiate(entryPrefab) as GameObject;
				entryObj.SetActive(true);
				entryObj.transform.SetParent(transform, false);
		
				var uiRow = entryObj.GetComponent<UIBuildingRow>();
				// The row receives the upgrade looked up by name, not the level entry being
				// iterated.
				uiRow.Upgrade = UpgradeService.Instance.GetUpgrade(level.UpgradeName);
			}
		}
	}

	void Start()
	{
		UpdateList();
		// The handler is removed in OnDestroy.
		UpgradeService.UpgradesChanged += OnUpgradesChanged;
	}

	void OnDestroy()
	{
		UpgradeService.UpgradesChanged -= OnUpgradesChanged;
	}

	private void OnUpgradesChanged(UpgradeLevelData upgradeLevelData)
	{
		UpdateList();
	}
}
