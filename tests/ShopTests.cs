using UnityEngine;
using Xunit;

public class ShopTests : Fixture
{
    [Fact]
    public void UnlockEventCompletesThePacksFromEitherSide()
    {
        PlayerPrefs.SetInt("BuyPackage_2", 1);
        ShoppingManagement.CallUnlockEvent();
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.Cam));
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.Effect));

        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("BuyPackage_0", 1);
        ShoppingManagement.CallUnlockEvent();
        Assert.False(ShopManager.PackagePurchased(ShopManager.PackType.FullPackage));
        PlayerPrefs.SetInt("BuyPackage_1", 1);
        ShoppingManagement.CallUnlockEvent();
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.FullPackage));
    }
}
