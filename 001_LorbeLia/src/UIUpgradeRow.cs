/*
 * One row in the upgrade list. Assigning Upgrade fills the name and the level the upgrade would
 * reach next. Every frame the row refreshes its progress and button price from UpgradeService.
 * Clicking starts the upgrade with gold, or hurries a running one with gems, depending on what the
 * service charges.
 */
using System.Globalization;
using TrollsModel;
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeRow : MonoBehaviour
{
    [SerializeField]
    public Text upgradeNameText;

    [SerializeField]
    public Text upgradeLevelText;

    [SerializeField]
    public Text upgradeProgressText;

    [SerializeField]
    public Button upgradeButton;

    [SerializeField]
    public Text upgradeButtonText;

    private UpgradeLevelData upgrade;

    public UpgradeLevelData Upgrade {
        private get { return upgrade; }
        set
        {
            upgrade = value;
            upgradeNameText.text = upgrade.UpgradeName;
            // Level + 1, so an upgrade at level 2 reads 3.
            upgradeLevelText.text = (upgrade.Level + 1).ToString(CultureInfo.InvariantCulture);
        }
    }

    public void OnClick()
    {
        int cost;
        Currency currency;
        Singleton<UpgradeService>.Instance.GetCost(upgrade.UpgradeName, out cost, out currency);
        // Gold means the upgrade is idle, so it starts. Gem means it is running, so it is hurried.
        // None, when no levels remain, does nothing.
        switch (currency)
        {
            case Currency.Gold:
                Singleton<UpgradeService>.Instance.StartUpgrade(Upgrade.UpgradeName);
                break;
            case Currency.Gem:
                Singleton<UpgradeService>.Instance.HurryUpgrade(Upgrade.UpgradeName);
                break;
        }
    }

    private void Update()
    {
        string name = Upgrade.UpgradeName;
        float upgradeProgress = Singleton<UpgradeService>.Instance.GetUpgradeProgress(name);
        // A progress of 0.25 renders as 025%, and 1 renders as 100%.
        upgradeProgressText.text = string.Format("{0:000}%", upgradeProgress*100);
        int cost;
        Currency currency;
        Singleton<UpgradeService>.Instance.GetCost(name, out cost, out currency);
        // None means there is no further level, so the button is hidden.
        if (currency != Currency.None)
        {
            upgradeButton.gameObject.SetActive(true);
            upgradeButtonText.text = cost + " " + currency;
        }
        else
        {
            upgradeButton.gameObject.SetActive(false);
        }
    }
}
