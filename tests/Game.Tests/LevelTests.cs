/*
 * Plays levels from the first wave to the exit. Enemies are cleared with ClearWave, and the hero
 * is moved by setting its position or with Play.WalkForward. The tests then assert on the exit,
 * coins, areas, pickups, traps and the data saved to disk. Saved progress is read back with
 * ReadJsonData, so a level pass or coin gain counts only once it has been written. Each test
 * builds its world with Harness.Play, which resets everything, so no test depends on another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Every enemy of the wave is moved to x 20 through Play.KnockOff, and then 0.35 s pass, the
    /// time EnemyTests shows a knocked-off enemy needs to reach death. The loop iterates over a
    /// copy, so it is unaffected by any change to the list.
    /// </summary>
    static void ClearWave(System.Collections.Generic.List<GameObject> wave)
    {
        foreach (var e in wave.ToArray()) Play.KnockOff(e);
        Harness.Run("wait 0.35");
    }

    [Fact]
    public void ClearingTheWaveOpensTheExitAndEnteringItPassesTheLevel()
    {
        Harness.Play(d => d.currentLv = 2);
        ClearWave(Harness.Game.enemys1);
        // Clearing the wave opens PassArea, shows every Gold1 coin and shows the first-levels
        // clear text.
        Assert.True(Harness.Game.PassArea.activeSelf);
        Assert.All(Harness.Game.Gold1.transform.Cast<Transform>(), c => Assert.True(c.gameObject.activeSelf));
        Assert.True(Harness.Find("Canvas/GamePanel/clearTip/msg/firstLevels"));
        Assert.NotNull(Harness.Game.Arrow);

        // From there a 2.5 s forward walk reaches the exit: the saved level becomes 3, PassPanel
        // opens, play stops and the arrow is hidden.
        Play.WalkForward(2.5f);
        Assert.Equal(3, XR_DataManager.Instance.ReadJsonData().currentLv);
        Assert.True(Harness.Find("Canvas/PassPanel"));
        Assert.False(Harness.Game.isPlaying);
        Assert.False(Harness.Game.Arrow.activeSelf);
    }

    [Fact]
    public void BridgeMarkersOpenTheNextAreaWithItsWaveAndCoins()
    {
        Harness.Play(d => d.currentLv = 12);
        ClearWave(Harness.Game.enemys1);
        Assert.True(Harness.Find("Canvas/GamePanel/clearTip/msg/laterLevels"));
        // The hero is placed at z 20, given 1.5 s, then walks for 0.5 s. That moves the game to
        // area 1 and part 2 with a second wave of 3, and logs the game_qiao ad.
        Harness.Hero.transform.position = new Vector3(0, 0, 20);
        Harness.Run("wait 1.5");
        Play.WalkForward(0.5f);
        Assert.Equal(1, Harness.Game.AreaIndex);
        Assert.Equal(2, Object.FindObjectOfType<XR_GamePanel>().currentPart);
        Assert.Equal(3, Harness.Game.enemys2.Count);
        Assert.Contains("[ad] game_qiao shown", Harness.Log.ToString());
        ClearWave(Harness.Game.enemys2);
        Assert.All(Harness.Game.Gold2.transform.Cast<Transform>(), c => Assert.True(c.gameObject.activeSelf));

        // The same step from z 45 opens area 2 with a third wave of 3.
        Harness.Hero.transform.position = new Vector3(0, 0, 45);
        Harness.Run("wait 1.5");
        Play.WalkForward(0.5f);
        Assert.Equal(2, Harness.Game.AreaIndex);
        Assert.Equal(3, Harness.Game.enemys3.Count);
    }

    [Fact]
    public void BigLevelsChainTheirWaves()
    {
        // Level 4 is not a big level and level 13 is. In level 13 each wave stays empty until the
        // one before it is cleared, and every enemy of the third wave has Pishu 3.
        Harness.Play(d => d.currentLv = 4);
        Assert.False(Harness.Game.isBigLV);
        Harness.Play(d => d.currentLv = 13);
        Assert.True(Harness.Game.isBigLV);
        Assert.Equal(3, Harness.Game.enemys1.Count);
        Assert.Empty(Harness.Game.enemys2);
        ClearWave(Harness.Game.enemys1);
        Assert.Equal(3, Harness.Game.enemys2.Count);
        Assert.Empty(Harness.Game.enemys3);
        ClearWave(Harness.Game.enemys2);
        Assert.Equal(3, Harness.Game.enemys3.Count);
        Assert.All(Harness.Game.enemys3, e => Assert.Equal(3, e.GetComponent<EnemyCol>().Pishu));
        ClearWave(Harness.Game.enemys3);
        Assert.True(Harness.Game.PassArea.activeSelf);
    }

    [Fact]
    public void CoinBoxAndRedPacketPickups()
    {
        // redPacketsOn points WWW_MAP at the stub switch server. Coins start at 5, so the coin
        // pickup shows up as 15.
        Harness.Play(d => { d.currentLv = 2; d.coinsCount = 5; d.isFirstRedPacket = true; }, redPacketsOn: true);
        var hero = Harness.Hero.GetComponent<XR_NewPlayerCol>();
        // At z 4.6 the box pickup sets weaponLV to 1, scales the hero's first child to 1.1 on x
        // and shows sizeTip, and no Box object is left.
        Harness.Hero.transform.position = new Vector3(0, 0, 4.6f);
        Harness.Run("wait 0.1");
        Assert.Equal(1, hero.weaponLV);
        Assert.Equal(1.1f, Harness.Hero.transform.GetChild(0).localScale.x, 3);
        Assert.True(Harness.Find("Canvas/GamePanel/sizeTip"));
        Assert.False(GameObject.Find("Box"));

        ClearWave(Harness.Game.enemys1);
        // The coin pickup at z 12.4 saves 15 at once. The HUD text reaches 15 only 1 s later,
        // after the imgJinBi clone is gone.
        Harness.Hero.transform.position = new Vector3(0, 0, 12.4f);
        Harness.Run("wait 0.1");
        Assert.Equal(15, XR_DataManager.Instance.ReadJsonData().coinsCount);
        Assert.True(Harness.Find("Canvas/Pool/imgJinBi(Clone)"));
        Harness.Run("wait 1");
        Assert.Equal("15", Object.FindObjectOfType<XR_GamePanel>().coinCountTxt.text);
        Assert.False(Harness.Find("Canvas/Pool/imgJinBi(Clone)"));

        // At (-4, 0, 7.4) the red packet freezes time and opens an xjRed panel; closing the panel
        // restores time.
        Harness.Hero.transform.position = new Vector3(-4, 0, 7.4f);
        Harness.Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(RedTypes.xjRed, Object.FindObjectOfType<RedPacketPanelCol>().redTypes);
        Harness.Run("click Canvas/RedPacketPanel/btnClose");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TrapsFireFromTheirButtonsAndReArmAfterThreeSeconds()
    {
        Harness.Play(d => d.currentLv = 2);
        var ring = GameObject.Find("QuantaoTrap");
        var enemy = Harness.Game.enemys1[0];
        // The ring trap fires when the hero stands at (4, 0, -1). The enemy at (4, 0, 4) is
        // knocked down and thrown at about -50 on x.
        enemy.transform.position = new Vector3(4, 0, 4);
        Harness.Hero.transform.position = new Vector3(4, 0, -1);
        Harness.Run("wait 0.1");
        Assert.Contains("play quantao", ring.GetComponent<Animator>().calls);
        Assert.Equal(EnemyStatus.attacked, enemy.GetComponent<EnemyCol>().currentStatus);
        Assert.Equal(-50, enemy.GetComponent<Rigidbody>().velocity.x, 0);
        Harness.Hero.transform.position = new Vector3(0, 0, -3);
        Harness.Run("wait 0.5");
        // Stepping back on about 0.6 s after the first shot adds no call. After 2.5 s more, about
        // 3.2 s from the first shot, the trap fires again, which makes two calls.
        Harness.Hero.transform.position = new Vector3(4, 0, -1);
        Harness.Run("wait 0.1");
        Assert.Single(ring.GetComponent<Animator>().calls);
        Harness.Hero.transform.position = new Vector3(0, 0, -3);
        Harness.Run("wait 2.5");
        Harness.Hero.transform.position = new Vector3(4, 0, -1);
        Harness.Run("wait 0.1");
        Assert.Equal(2, ring.GetComponent<Animator>().calls.Count);

        // For the rock trap, a dead enemy is put to sleep at (-2, 0, 4). enemys1[0], read again
        // after EnemyDie, is placed at (-4, 0, 4). Standing at (-4, 0, -1) removes the holder and
        // knocks that enemy down. The rock is below y 1 within 1.5 s, and afterwards the dead
        // enemy is still in death.
        var rock = GameObject.Find("ShitouTrap/rock");
        var dead = Harness.Game.enemys1[0].GetComponent<EnemyCol>();
        dead.EnemyDie();
        dead.transform.position = new Vector3(-2, 0, 4);
        dead.GetComponent<Rigidbody>().Sleep();
        Harness.Game.enemys1[0].transform.position = new Vector3(-4, 0, 4);
        Harness.Hero.transform.position = new Vector3(-4, 0, -1);
        Harness.Run("wait 0.1");
        Assert.False(GameObject.Find("ShitouTrap/holder"));
        Assert.Equal(EnemyStatus.attacked, Harness.Game.enemys1[0].GetComponent<EnemyCol>().currentStatus);
        Harness.Run("wait 1.5");
        Assert.True(rock.transform.position.y < 1);
        Harness.Run("wait 0.5");
        Assert.Equal(EnemyStatus.death, dead.currentStatus);

        var board = GameObject.Find("TanchuangTrap/board").GetComponent<BoxCollider>();
        // Standing at (4, 0, 9) makes the board solid (isTrigger false) while the hero keeps its
        // controller; 1 s later the board is a trigger again.
        Harness.Hero.transform.position = new Vector3(4, 0, 9);
        Harness.Run("wait 0.1");
        Assert.False(board.isTrigger);
        Assert.True(Harness.Game.Player.GetComponent<XR_NewPlayerCol>() != null);
        Harness.Run("wait 1");
        Assert.True(board.isTrigger);
    }
}
