/*
 * Tutorial overlay that displays the starter kit bundle and anchors itself to the matching item in
 * the shop grid. The anchor is searched for on start, on enable and when the bundle is added to
 * the inventory. Once found, it is kept until DebugReset clears it.
 */
using UnityEngine;

public class ShopTutorialShopOverlay : Singleton<ShopTutorialShopOverlay> {
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private ShopItem shopItem;

    [SerializeField]
    private GameObject shopItemContent;

    [SerializeField]
    private InheritPosition inherit;

    [SerializeField]
    private StretchGridLayout grid;

    public bool IsActive {
        get {
            return content.activeInHierarchy;
        }
    }

    public void Start() {
        shopItem.UpdateLayout(ShopItemRegistry.Bundle_MagicStarterKit);
        ShopInventory.ShopItemAdded -= ShopInventoryOnShopItemAdded;
        ShopInventory.ShopItemAdded += ShopInventoryOnShopItemAdded;
        FindGridItem();
    }

    public void OnEnable() {
        FindGridItem();
    }

    private void ShopInventoryOnShopItemAdded(ShopItemDesc shopItemDesc) {
        if(shopItemDesc == ShopItemRegistry.Bundle_MagicStarterKit) {
            FindGridItem();
        }
    }

    public void DebugReset() {
        inherit.Parent = null;
    }

    private void FindGridItem() {
        if(inherit.Parent == null) {
            // Each grid item is assumed to have a ShopItem; if none matches the bundle, Parent
            // stays null and the next call searches again.
            var gridItem = grid.Items.FindFirstOrDefault(go => go.GetComponent<ShopItem>().Desc == ShopItemRegistry.Bundle_MagicStarterKit);
            if(gridItem!=null) {
                inherit.Parent = gridItem.transform;
            }
        }
    }

    public void SetActive(bool b) {
        // The content and the item content are always switched together.
        NGUITools.SetActive(content, b);
        NGUITools.SetActive(shopItemContent, b);
    }
}
