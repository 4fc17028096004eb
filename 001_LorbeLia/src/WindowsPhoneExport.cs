/*
 * Builds a product listing XML string from shop items. One ProductListing element is written for
 * each item that passes the filter, all inside a ProductListings root, and the result is returned
 * as a string.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class WindowsPhoneExport {

    public static string Export(List<ShopItemDesc> shopItems) {
        var builder = new StringBuilder();
        builder.AppendLine("<?xml version=\"1.0\"?>");
        builder.AppendLine("<ProductListings>");
    
        foreach (var shopItem in shopItems) {
            if(shopItem != null) {
                // Items missing a name or a product id, and any item with a gold cost above zero,
                // are logged and skipped; null items are skipped without logging.
                if(string.IsNullOrEmpty(shopItem.Name) || string.IsNullOrEmpty(shopItem.ProductId.Value) || shopItem.GoldCost > 0) {
                    Debug.Log("Could not add shop item: " + shopItem, shopItem);
                    continue;
                }
                AppendShopItem(builder, shopItem);
            }
        }

        builder.AppendLine("</ProductListings>");
        return builder.ToString();
    }

    public static void AppendShopItem(StringBuilder builder, ShopItemDesc shopItem) {
        builder.AppendLine("\t<ProductListing Key=\"" + shopItem.Name + "\" Purchased=\"false\" Fulfilled=\"false\">");
        builder.AppendLine("\t\t<Name>" + shopItem.TitleLoc + "</Name>");
        builder.AppendLine("\t\t<Description>" + shopItem.DescriptionLoc + "</Description>");
        builder.AppendLine("\t\t<ProductId>" + shopItem.ProductId.Value + "</ProductId>");
        // NonConsumable maps to Durable, and every other purchase type maps to Consumable.
        builder.AppendLine("\t\t<ProductType>" + (shopItem.PurchaseType == PurchaseType.NonConsumable ? "Durable" : "Consumable") + "</ProductType>");
        // The money cost is prefixed with a dollar sign, so a cost of 0.99 gives $0.99.
        builder.AppendLine("\t\t<FormattedPrice>$" + shopItem.MoneyCost + "</FormattedPrice>");
        builder.AppendLine("\t\t<ImageUri></ImageUri>");
        builder.AppendLine("\t\t<Keywords>test;product</Keywords>");
        builder.AppendLine("\t\t<Tag>Additional Text</Tag>");
        builder.AppendLine("\t</ProductListing>");
    }
}
