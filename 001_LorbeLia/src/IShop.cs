/// <summary>
/// A platform's in app purchases service, as ShopService drives it.
/// </summary>
public interface IShop {
    string Identifier { get; }
    bool IsRestoreTransactionsAvailable { get; }

    void Initialize();
    void RequestProducts(ProductId[] productIdentifiers);
    void Purchase(ShopItemDesc shopItemDesc);
    void RestoreTransactions();
    void Update();
}
