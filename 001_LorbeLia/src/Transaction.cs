/// <summary>
/// A purchase in the inventory.
/// </summary>
public class Transaction {
    public string ShopName { get; set; }    
    public string ShopItemName { get; private set; }
    public string ProductIdentifier { get; set; }
    public string Identifier { get; set; }
    
    /// <summary>
    /// Only the shop item name is fixed at construction; the shops set the other properties
    /// afterwards through object initializers.
    /// </summary>
    public Transaction(string shopItemName) {
        this.ShopItemName = shopItemName;
    }

    /// <summary>
    /// Leaves out ShopName and Identifier, so two transactions of the same product print alike.
    /// </summary>
    public override string ToString() {
        return "{ShopItemName=" + ShopItemName + " ProductId=" + ProductIdentifier + "}";
    }
}
