/*
 * Checks the hero's controls and attacks by feeding the host's touch commands (down, move, up,
 * click, wait) through Harness.Run and reading the results from the game objects. Fires counts the
 * "trigger Fire" entries in the hero Animator's calls list. Each assertion on it therefore
 * measures how many fire triggers have been sent since the level started. Every test starts its
 * own level through Harness.Play, after currentLv and currentWeaponID have been set in the saved
 * data.
 */
using System.Linq;
using lygame;
using UnityEngine;
using Xunit;

public class HeroTests
{
    static Animator Anim => Harness.Hero.GetComponent<Animator>();
    static int Fires => Anim.calls.Count(c => c == "trigger Fire");

    [Fact]
    public void StartingALevelShowsTheHudAndTheHeroStands()
    {
        Harness.Play(d => { d.coinsCount = 30; d.currentLv = 2; }, redPacketsOn: true);
        var hud = Object.FindObjectOfType<XR_GamePanel>();
        Assert.Equal("0", hud.currentScoreTxt.text);
        Assert.Equal("30", hud.coinCountTxt.text);
        // At level 2 the number sits in slot lvTips[1], which matches the groups of three checked
        // in MenuTests.
        Assert.Equal("2", hud.lvTips[1].GetChild(3).GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(hud.strongBtn.gameObject.activeSelf);
        Assert.True(hud.imgHB.activeSelf);
        Assert.False(Harness.Find("Canvas/MainPanel"));
        Assert.True(Harness.Game.isPlaying);
        Assert.Contains("trigger Move", Anim.calls);
    }

    [Fact]
    public void TapTurnsDragWalksAndReleaseFiresWithACooldown()
    {
        Harness.Play(d => d.currentLv = 2);
        Vector3 hero = Play.Screen(Harness.Hero.transform.position);
        // Tapping 300 px right of the hero's screen point turns the hero to yaw 90, rounded to
        // whole degrees, and sends one Fire. A tap on the hero itself straight after sends none.
        Play.Tap(hero + new Vector3(300, 0, 0));
        Assert.Equal(90, Harness.Hero.transform.eulerAngles.y, 0);
        Assert.Equal(1, Fires);
        Play.Tap(hero);
        Assert.Equal(1, Fires);

        // The drag goes 100 px up, from 900 to 1000. After 1 s the hero is past z 3, and the
        // release sends the second Fire. 0.5 s later the hero is still short of z 6.5.
        Play.WalkForward(1);
        Assert.True(Harness.Hero.transform.position.z > 3);
        Assert.Equal(2, Fires);
        Harness.Run("wait 0.5");
        Assert.True(Harness.Hero.transform.position.z < 6.5f);
    }

    [Fact]
    public void WeaponOneAlsoFiresOnPress()
    {
        Harness.Play(d => { d.currentLv = 2; d.currentWeaponID = 1; });
        // With weapon 1, pressing alone fires: after 0.4 s held there is one Fire and one
        // XR_PaoDanCol, and releasing adds no second Fire.
        Harness.Run("down 540 1200", "wait 0.4");
        Assert.Equal(1, Fires);
        Assert.Single(Object.FindObjectsOfType<XR_PaoDanCol>());
        Harness.Run("up");
        Assert.Equal(1, Fires);
    }

    [Fact]
    public void LevelOneLeadTipPausesUntilRelease()
    {
        // There is no edit, so the level is whatever fresh data starts on. The first press freezes
        // time and shows leadTip; the release resumes time and removes it. A second press and
        // release leaves time running.
        Harness.Play();
        Harness.Run("down 540 1200");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Harness.Find("Canvas/GamePanel/leadTip"));
        Harness.Run("up");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Harness.Find("Canvas/GamePanel/leadTip"));
        Harness.Run("down 540 1200", "up");
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(1, 0.8f)]
    [InlineData(2, 0.4f)]
    [InlineData(3, 0.1f)]
    public void EachWeaponKnocksDownAndPushesAnEnemyInFront(int weapon, float wait)
    {
        Harness.Play(d => { d.currentLv = 2; d.currentWeaponID = weapon; });
        // Enemies stand at x -1, 0 and 1 on z 4, so enemys1[1] is the one at x 0. The wait before
        // the check is 0.8 s for weapon 1, 0.4 s for weapon 2 and 0.1 s for weapon 3.
        Play.PlaceEnemies(4);
        Harness.Run("down 540 1200", "up", "wait " + wait);
        var enemy = Harness.Game.enemys1[1];
        Assert.Equal(EnemyStatus.attacked, enemy.GetComponent<EnemyCol>().currentStatus);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.z > 0);
    }

    [Theory]
    [InlineData(1, "PaoDan", 3)]
    [InlineData(2, "BangBoomBig", 1)]
    [InlineData(3, null, 0)]
    public void FullRageFiresTheBigAttackAndPullsTheCameraBack(int weapon, string effect, int count)
    {
        Harness.Play(d => { d.currentLv = 2; d.currentWeaponID = weapon; });
        Harness.Game.XuLiValue = 40;
        Vector3 camera = Camera.main.transform.position;
        Harness.Run("down 540 1200", "up", "wait 0.35");
        Assert.Equal(0, Harness.Game.XuLiValue);
        Assert.False(Harness.Hero.GetComponent<XR_NewPlayerCol>().NuQiPao.activeSelf);
        // Weapon 1 is checked for three PaoDan clones and weapon 2 for one BangBoomBig; weapon 3
        // has no effect check. Only weapons 2 and 3 are checked for isDaZhao and for the camera
        // moving more than 10 units farther from the hero. isDaZhao must be cleared 0.6 s after
        // the release check.
        if (effect != null)
            Assert.Equal(count, Object.FindObjectsOfType<Transform>().Count(t => t.name == effect + "(Clone)"));
        if (weapon != 1)
        {
            Assert.True(Harness.Game.isDaZhao);
            Harness.Run("wait 0.1");
            Assert.True(Vector3.Distance(Camera.main.transform.position, Harness.Hero.transform.position) > Vector3.Distance(camera, Harness.Hero.transform.position) + 10);
            Harness.Run("wait 0.5");
            Assert.False(Harness.Game.isDaZhao);
        }
    }

    [Fact]
    public void BoostByAdFillsTheRage()
    {
        Harness.Play(d => d.currentLv = 2);
        // An ad closed early must leave XuLiValue at 0 and the level running. A watched ad sets it
        // to 40 and shows NuQiPao.
        LyAds.AdsClosedEarly = true;
        Harness.Run("click Canvas/GamePanel/strongBtn");
        Assert.Equal(0, Harness.Game.XuLiValue);
        Assert.True(Harness.Game.isPlaying);
        LyAds.AdsClosedEarly = false;
        Harness.Run("click Canvas/GamePanel/strongBtn");
        Assert.Equal(40, Harness.Game.XuLiValue);
        Assert.True(Harness.Hero.GetComponent<XR_NewPlayerCol>().NuQiPao.activeSelf);
        Assert.True(Harness.Game.isPlaying);
    }
}
