/// <summary>
/// The store a build targets; ShoppingManagement maps each to the store name the purchase API expects.
/// </summary>
public enum StoreName
{
    AppleAppStore,
    MacAppStore,
    AndroidAmazonAppStore,
    AndroidGooglePlay,
    WindowsStore
}
