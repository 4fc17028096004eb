/*
 * One row in a building list. Assigning Upgrade fills the name and current-level labels. Every
 * frame the row asks UpgradeService how much currency has built up, and shows a harvest button
 * only when there is something to collect.
 */
using System.Globalization;
using TrollsModel;
using UnityEngine;
using UnityEngine.UI;

public class UIBuildingRow : MonoBehaviour
{
    [SerializeField]
    public Text upgradeNameText;

    [SerializeField]
    public Text upgradeLevelText;

    [SerializeField]
    public Button harvestButton;

    [SerializeField]
    public Text harvestButtonText;

    private UpgradeLevelData upgrade;

    /// <summary>
    /// Must be assigned before the first Update, which reads Upgrade.UpgradeName.
    /// </summary>
    public UpgradeLevelData Upgrade {
        private get { return upgrade; }
        set
        {
            upgrade = value;
            upgradeNameText.text = upgrade.UpgradeName;
            // Shows the level as stored, whereas the upgrade row shows the next level.
            upgradeLevelText.text = upgrade.Level.ToString(CultureInfo.InvariantCulture);
        }
    }

    public void OnHarvestClick()
    {
        Singleton<UpgradeService>.Instance.Harvest(Upgrade.UpgradeName);
    }

    private void Update()
    {
        Currency currency;
        int harvestAmount;
        Singleton<UpgradeService>.Instance.FindHarvestAmount(Upgrade.UpgradeName, out harvestAmount, out currency);
        if (currency != Currency.None && harvestAmount > 0)
        {
            harvestButton.gameObject.SetActive(true);
            harvestButtonText.text = "Harvest " + harvestAmount + " " + currency;
        }
        else
        {
            harvestButton.gameObject.SetActive(false);
        }
    }
}
