/*
 * Drives the in-level panels through the test harness: pausing, reviving after a fall, the revive
 * countdown, the red packet that can come before the revive offer, the pass panel's stars and
 * coins, and moving on to the next scene. Each test starts a level with Harness.Play and an edit
 * of the saved data. It then scripts clicks and waits with Harness.Run and checks the scene, the
 * panels, the time scale and the saved data. FallOff is the shared step that makes the hero fail
 * so that the revive flow begins.
 */
using System.Linq;
using lygame;
using UnityEngine;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Puts the hero at x = 20, which the tests below treat as off the level, then waits half a
    /// second so the fail handling has run before any panel is checked.
    /// </summary>
    static void FallOff()
    {
        Harness.Hero.transform.position = new Vector3(20, 0, 0);
        Harness.Run("wait 0.5");
    }

    [Fact]
    public void PauseResumesRestartsAndGoesBackToTheMenu()
    {
        Harness.Play(d => d.currentLv = 2);
        Harness.Run("click Canvas/GamePanel/stopBtn");
        // Pausing stops time entirely and logs that the pause ad was shown, so resuming has to set
        // the scale back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("[ad] game_stop shown", Harness.Log.ToString());
        Harness.Run("click Canvas/PausePanel/gameBtn");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Harness.Find("Canvas/PausePanel"));

        var level = Harness.Game;
        // Restart builds a new Game object rather than resetting the old one, so the reference
        // taken above must differ. The new level stays idle for about a second before play begins.
        Harness.Run("click Canvas/GamePanel/stopBtn", "click Canvas/PausePanel/reStartBtn", "wait 0.1");
        Assert.NotSame(level, Harness.Game);
        Assert.False(Harness.Game.isPlaying);
        Harness.Run("wait 1");
        Assert.True(Harness.Game.isPlaying);
        Assert.True(Harness.Find("Canvas/GamePanel"));

        // Going back to the menu must also restore the time scale, or the menu would stay frozen
        // after the pause.
        Harness.Run("click Canvas/GamePanel/stopBtn", "click Canvas/PausePanel/backBtn", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Harness.Find("Canvas/MainPanel"));
        Assert.False(Harness.Find("Canvas/GamePanel"));
        Assert.False(Harness.Game.isPlaying);
    }

    [Fact]
    public void FallingOffOffersReviveByAdWhichPlacesTheHeroBack()
    {
        Harness.Play(d => d.currentLv = 2);
        FallOff();
        Assert.True(Harness.Find("Canvas/RevivePanel"));
        Assert.False(Harness.Find("Canvas/GamePanel"));
        // The revive countdown starts at 10 seconds.
        Assert.Equal("10", Harness.Find("Canvas/RevivePanel/JiShiTxt").GetComponent<UnityEngine.UI.Text>().text);
        Harness.Run("click Canvas/RevivePanel/reviveBtn");
        Assert.False(Harness.Find("Canvas/RevivePanel"));
        Assert.True(Harness.Find("Canvas/GamePanel"));
        Assert.True(Harness.Game.isPlaying);
        // At level 2 the revive point is the origin.
        Assert.Equal(Vector3.zero, Harness.Hero.transform.position);
    }

    [Fact]
    public void ReviveCountdownGivesUpAndReloadsTheLevel()
    {
        Harness.Play(d => d.currentLv = 2);
        var level = Harness.Game;
        FallOff();
        // After 9 of the 10 seconds the text reads 1. Another 1.1 seconds runs it out, which gives
        // up the same way giveUpBtn does: the menu shows and a fresh Game is loaded.
        Harness.Run("wait 9");
        Assert.Equal("1", Harness.Find("Canvas/RevivePanel/JiShiTxt").GetComponent<UnityEngine.UI.Text>().text);
        Harness.Run("wait 1.1");
        Assert.False(Harness.Find("Canvas/RevivePanel"));
        Assert.True(Harness.Find("Canvas/MainPanel"));
        Assert.NotSame(level, Harness.Game);
    }

    [Fact]
    public void FailShowsTheRedPacketFirstOnALuckyRoll()
    {
        Harness.Play(d => { d.currentLv = 2; d.isFirstRedPacket = true; }, redPacketsOn: true);
        // Fixing the seed makes the random roll repeatable. With seed 3 the roll gives the xyRed
        // packet, which is shown ahead of the revive panel until it is closed.
        Random.InitState(3);
        FallOff();
        Assert.Equal(RedTypes.xyRed, Object.FindObjectOfType<RedPacketPanelCol>().redTypes);
        Assert.False(Harness.Find("Canvas/RevivePanel"));
        Harness.Run("click Canvas/RedPacketPanel/btnClose");
        Assert.True(Harness.Find("Canvas/RevivePanel"));
    }

    [Fact]
    public void RevivePlacesTheHeroAtTheCoinsOfTheLastAreaReached()
    {
        Harness.Play(d => d.currentLv = 12);
        // With AreaIndex set to 1, the hero returns to Gold1's position instead of the origin.
        Harness.Game.AreaIndex = 1;
        FallOff();
        Harness.Run("click Canvas/RevivePanel/reviveBtn");
        Assert.Equal(Harness.Game.Gold1.transform.position, Harness.Hero.transform.position);
    }

    [Theory]
    [InlineData(5, 1, "10")]
    [InlineData(6, 2, "25")]
    [InlineData(12, 3, "40")]
    public void PassPanelGivesStarsAndCoinsByScore(int score, int stars, string prize)
    {
        Harness.Play(d => d.currentLv = 2);
        // The score is set on the game panel before PassLv so that the pass panel reads it. The
        // fill is score over 12, so a score of 6 gives 0.5 with 2 stars and 25 coins, and a score
        // of 12 gives a full bar, 3 stars and 40 coins. Coins start at zero here, since the saved
        // count equals the prize.
        Object.FindObjectOfType<XR_GamePanel>().currentScore = score;
        Harness.Game.PassLv();
        var pass = Object.FindObjectOfType<XR_PassPanel>();
        Assert.Equal(stars, pass.stars.Count(s => s.activeSelf));
        Assert.Equal(prize, pass.prizeCountTxt.text);
        Assert.Equal(int.Parse(prize), Harness.Data.coinsCount);
        Assert.Equal(score / 12f, pass.scoreJindu.fillAmount, 3);
    }

    [Fact]
    public void TripleByAdThenNextLevelWithTheWeaponPanel()
    {
        Harness.Play(d => d.currentLv = 2);
        Harness.Game.PassLv();
        Harness.Run("wait 0.1", "click Canvas/PassPanel/getCoinByAdsBtn", "wait 0.1");
        // The ad button triples the prize to 30 in the saved file, then loads LV_3 with the weapon
        // panel opened over the menu.
        Assert.Equal(30, XR_DataManager.Instance.ReadJsonData().coinsCount);
        Assert.Equal("LV_3", Engine.CurrentScene);
        Assert.True(Harness.Find("Canvas/MainPanel"));
        Assert.True(Harness.Find("Canvas/WeaponPanel"));
        Assert.False(Harness.Find("Canvas/PassPanel"));
    }

    [Fact]
    public void NextLevelPastFortyCyclesThroughTheBuiltScenes()
    {
        Harness.Play(d => d.currentLv = 58);
        Harness.Game.PassLv();
        Harness.Run("wait 0.1", "click Canvas/PassPanel/nextGameBtn", "wait 0.1");
        // Level 58 passes on to level 59, which maps to LV16 as in StartTests.
        Assert.Equal("LV16", Engine.CurrentScene);

        // Restart, back to the menu and giving up reload that same scene.
        Harness.Run("click Canvas/MainPanel/startBtn", "click Canvas/GamePanel/stopBtn", "click Canvas/PausePanel/reStartBtn", "wait 1.1");
        Harness.Run("click Canvas/GamePanel/stopBtn", "click Canvas/PausePanel/backBtn", "wait 0.1", "click Canvas/MainPanel/startBtn");
        FallOff();
        Harness.Run("click Canvas/RevivePanel/giveUpBtn", "wait 0.1");
        Assert.Equal("LV16", Engine.CurrentScene);
        // The log check catches a reload that asked for a scene name that isn't in the build.
        Assert.DoesNotContain("couldn't be loaded", Harness.Log.ToString());
    }
}
