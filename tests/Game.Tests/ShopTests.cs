/*
 * Tests the skin shop and the weapon panel opened from the menu, with red packets off so no packet
 * panel covers the buttons. Each purchase or choice is saved to the data file and the hero is
 * rebuilt. The checks therefore read the saved file and the hero's prefab name, which carries the
 * weapon ID and then the skin ID plus one.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Boots with the given data edit, opens the shop and returns its panel for the checks.
    /// </summary>
    static XR_SKinPanel OpenShop(System.Action<XR_GameData> edit)
    {
        Harness.Boot(edit, redPacketsOn: false);
        Harness.Run("click Canvas/MainPanel/skinBtn");
        return Object.FindObjectOfType<XR_SKinPanel>();
    }

    [Fact]
    public void OwnedSkinIsChosenAndLockedSkinIsBoughtWithCoins()
    {
        var shop = OpenShop(d => { d.skinList[2] = true; d.coinsCount = 6000; });
        Harness.Run("click Canvas/SkinPanel/skinList/skin2", "wait 0.1");
        Assert.Equal(2, XR_DataManager.Instance.ReadJsonData().currentSkinID);
        // Weapon 2 with skin 2 gives the prefab name Player_2_3.
        Assert.Equal("Player_2_3(Clone)", Harness.Hero.name);

        Harness.Run("click Canvas/SkinPanel/skinList/skin3");
        Assert.True(shop.buySkinBtn.gameObject.activeSelf);
        // Clicking a locked skin only previews it: the buy button and the 5000 price show, but the
        // saved skin stays 2.
        Assert.Equal("5000", shop.priceTxt.text);
        Assert.Equal(2, Harness.Data.currentSkinID);

        Harness.Run("click Canvas/SkinPanel/buySkinBtn", "wait 0.1");
        var saved = XR_DataManager.Instance.ReadJsonData();
        // Buying takes 6000 - 5000 and leaves 1000. The bought skin is owned and chosen at once,
        // so the buy button hides and a second click spends nothing.
        Assert.Equal(1000, saved.coinsCount);
        Assert.True(saved.skinList[3]);
        Assert.Equal(3, saved.currentSkinID);
        Assert.Equal("Player_2_4(Clone)", Harness.Hero.name);
        Assert.Equal("1000", shop.coinCount.text);
        Assert.False(shop.buySkinBtn.gameObject.activeSelf);
        Harness.Run("click Canvas/SkinPanel/buySkinBtn");
        Assert.Equal(1000, Harness.Data.coinsCount);
    }

    [Fact]
    public void BuyingWithTooFewCoinsShowsTheTipAndKeepsTheCoins()
    {
        var shop = OpenShop(d => d.coinsCount = 1000);
        Harness.Run("click Canvas/SkinPanel/skinList/skin1", "click Canvas/SkinPanel/buySkinBtn");
        Assert.True(shop.tipTxt.gameObject.activeSelf);
        Assert.Equal(1000, Harness.Data.coinsCount);
        Assert.False(Harness.Data.skinList[1]);
        // The tip hides again after about a second.
        Harness.Run("wait 1.1");
        Assert.False(shop.tipTxt.gameObject.activeSelf);
    }

    [Fact]
    public void RewardedAdGivesFiveHundredCoinsAfterTheCoinFlight()
    {
        var shop = OpenShop(d => d.coinsCount = 10);
        Harness.Run("click Canvas/SkinPanel/getCoinBtn");
        // Coins are not added at the click but after the coin flight about a second later, giving
        // 10 + 500 = 510, and the menu's count is refreshed too.
        Assert.Equal(10, Harness.Data.coinsCount);
        Harness.Run("wait 1.1");
        Assert.Equal(510, XR_DataManager.Instance.ReadJsonData().coinsCount);
        Assert.Equal("510", Object.FindObjectOfType<XR_MainPanel>(true).coinCountTxt.text);
    }

    [Fact]
    public void AdsTurnedOffGiveAToastAndNoReward()
    {
        var shop = OpenShop(d => d.coinsCount = 10);
        LyAds.AdsAvailable = false;
        Harness.Run("click Canvas/SkinPanel/getCoinBtn", "wait 1.1");
        // With no ad available the toast is shown and no coins are given.
        Assert.Equal("暂无视频广告，请稍后再试", LyGames.LastToast);
        Assert.Equal(10, Harness.Data.coinsCount);
    }

    [Theory]
    [InlineData(1, 2, 3)]
    [InlineData(2, 1, 3)]
    [InlineData(3, 1, 2)]
    public void WeaponPanelOffersTheTwoOtherWeapons(int weapon, int first, int second)
    {
        Harness.Boot(d => d.currentWeaponID = weapon, redPacketsOn: false);
        Harness.Run("click Canvas/MainPanel/changeWeaponBtn");
        var panel = Object.FindObjectOfType<XR_ChangeWeaponPanel>();
        // For weapon 1 the two buttons offer weapons 2 and 3, for weapon 2 they offer 1 and 3, and
        // for weapon 3 they offer 1 and 2, each in ascending order. The image comes from UI/img_
        // and the name from UI/name_.
        Assert.Same(Resources.Load<Sprite>("UI/img_" + first), panel.weaponBtns[0].GetChild(1).GetComponent<Image>().sprite);
        Assert.Same(Resources.Load<Sprite>("UI/name_" + second), panel.weaponBtns[1].GetChild(2).GetComponent<Image>().sprite);
    }

    [Fact]
    public void WeaponFlipByAdSavesTheNewWeaponAndRebuildsTheHero()
    {
        Harness.Boot(redPacketsOn: false);
        // The flip ad takes about three seconds. Starting from the default weapon 2, the result is
        // one of the other two weapons.
        Harness.Run("click Canvas/MainPanel/changeWeaponBtn", "click Canvas/WeaponPanel/changeBtn", "wait 3.5");
        int weapon = XR_DataManager.Instance.ReadJsonData().currentWeaponID;
        Assert.Contains(weapon, new[] { 1, 3 });
        Assert.Equal("Player_" + weapon + "_1(Clone)", Harness.Hero.name);
        Assert.False(Harness.Find("Canvas/WeaponPanel"));

        // backBtn closes the panel without changing the weapon.
        Harness.Run("click Canvas/MainPanel/changeWeaponBtn", "click Canvas/WeaponPanel/backBtn");
        Assert.False(Harness.Find("Canvas/WeaponPanel"));
        Assert.Equal(weapon, Harness.Data.currentWeaponID);
    }
}
