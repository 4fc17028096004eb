/*
 * Builds a list of upgrade rows, one per upgrade that UpgradeService currently offers. The list is
 * rebuilt on enable, on start, and whenever the service raises UpgradesChanged.
 */
using TrollsModel;
using UnityEngine;

public class UpgradePanel : MonoBehaviour
{
    public GameObject entryPrefab;

    private void OnEnable()
    {
        UpdateList();
    }

    private void UpdateList()
    {
        // With no service there is nothing to list, and the existing rows stay.
        if (!Singleton<UpgradeService>.HasInstance())
        {
            return;
        }
        
        for (int i = transform.childCount - 1; i >= 0; i--) {
            Transform t = transform.GetChild(i);
            Destroy(t.gameObject);
        }
        
        UpgradeService singleton = Singleton<UpgradeService>.Instance;
        foreach (UpgradeService.AvailableUpgrade availableUpgrade in singleton.AvailableUpgrades)
        {
            GameObject entryObj = (GameObject) Instantiate(entryPrefab);
            entryObj.SetActive(true);
            // Passing false keeps the prefab's local layout under the new parent instead of its
            // world position.
            entryObj.transform.SetParent(transform, false);
            UIUpgradeRow entryPanel = entryObj.GetComponent<UIUpgradeRow>();
            entryPanel.Upgrade = singleton.GetUpgrade(availableUpgrade.Name);
        }
    }

    private void Start()
    {
        UpdateList();
        // The event is static, so OnDestroy removes the handler to stop a destroyed panel from
        // being called.
        UpgradeService.UpgradesChanged += OnUpgradesChanged;
    }

    private void OnUpgradesChanged(UpgradeLevelData upgradeLevelData)
    {
        UpdateList();
    }

    private void OnDestroy()
    {
        UpgradeService.UpgradesChanged -= OnUpgradesChanged;
    }
}
