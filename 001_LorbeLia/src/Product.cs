using UnityEngine;

/// <summary>
/// A purchasable application item.
/// </summary>
public class Product {
    /// <summary>
    /// Values come from the store listing or the item registry.
    /// </summary>
    public string Identifier { get; set; }
    public string Price { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
}
