/*
 * Checks the main menu and its level strip. Each test boots to the menu with Harness.Boot and
 * chosen saved data, then clicks buttons or presses keys through Harness.Run. Assertions read both
 * the live objects and the data saved to disk, so a setting counts as kept only when ReadJsonData
 * returns it.
 */
using System.Linq;
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string Label(string panel, int i) => Harness.Find($"Canvas/{panel}/lvTip{i}/num").GetComponent<Text>().text;

    [Fact]
    public void MainMenuShowsCoinsSoundAndHandHint()
    {
        Harness.Boot(d => d.coinsCount = 70, redPacketsOn: false);
        var menu = Object.FindObjectOfType<XR_MainPanel>();
        Assert.Equal("70", menu.coinCountTxt.text);
        Assert.True(menu.changeWeaponBtn.gameObject.activeSelf);

        // One click turns sound off. The saved flag goes false, the button's two icon children
        // swap, and the first AudioSource on AudioManager drops to volume 0.
        Harness.Run("click Canvas/MainPanel/soundBtn");
        Assert.False(Harness.Data.isSound);
        Assert.False(menu.soundBtn.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(menu.soundBtn.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(0, AudioManager.Instance.gameObject.GetComponents<AudioSource>()[0].volume);
        Assert.False(XR_DataManager.Instance.ReadJsonData().isSound);
    }

    [Fact]
    public void HandHintWaitsOneSecond()
    {
        Harness.Fresh();
        Engine.LoadFirstScene(Scenes.First);
        // A single Step leaves the hand animator off; 1.05 s, just past one second, turns it on.
        Engine.Step();
        var menu = Object.FindObjectOfType<XR_MainPanel>();
        Assert.False(menu.shouzhiAnimator.enabled);
        Engine.RunSeconds(1.05f);
        Assert.True(menu.shouzhiAnimator.enabled);
    }

    [Fact]
    public void WeaponButtonIsHiddenWhenItsAdIsNotReady()
    {
        Harness.Boot(redPacketsOn: false);
        // Ads are made unavailable before the start click. The menu is then found among inactive
        // objects and shown again with MainPanelCol(true), and the weapon button must stay hidden.
        LyAds.AdsAvailable = false;
        Harness.Run("click Canvas/MainPanel/startBtn");
        var menu = Object.FindObjectOfType<XR_MainPanel>(true);
        menu.MainPanelCol(true);
        Assert.False(menu.changeWeaponBtn.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(4, "4", 0, 0f)]
    [InlineData(5, "4", 1, 0.5f)]
    [InlineData(6, "4", 2, 1f)]
    public void LevelStripShowsTheGroupOfThree(int level, string first, int current, float fill)
    {
        // Levels 4 to 6 form one group that starts at 4. The current slot is the level minus 4,
        // and the bar fills to slot / 2: level 5 gives slot 1 and a fill of 0.5. Only the current
        // slot's third child is active, and the first slot's second child is active once the
        // current slot is past it.
        Harness.Boot(d => d.currentLv = level, redPacketsOn: false);
        var menu = Object.FindObjectOfType<XR_MainPanel>();
        Assert.Equal(first, Label("MainPanel", 0));
        Assert.Equal(fill, menu.jindu.fillAmount);
        for (int i = 0; i < 3; i++)
            Assert.Equal(i == current, menu.lvTips[i].GetChild(2).gameObject.activeSelf);
        Assert.True(current == 0 || menu.lvTips[0].GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void KeyKChangesToTheNextSkin()
    {
        Harness.Play(d => d.currentLv = 2);
        // K saves the next skin ID, 1, and 0.1 s later the hero object is named Player_2_2(Clone).
        Harness.Run("key K", "wait 0.1");
        Assert.Equal(1, XR_DataManager.Instance.ReadJsonData().currentSkinID);
        Assert.Equal("Player_2_2(Clone)", Harness.Hero.name);
    }
}
