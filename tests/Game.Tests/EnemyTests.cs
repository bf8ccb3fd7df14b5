/*
 * Drives enemy behaviour through Harness. Each test calls Harness.Play with an edit that picks the
 * level, then moves time forward with "wait" commands or Engine.Step. It then asserts on enemy
 * status, movement, hero state and HUD values. Enemies are reached through Harness.Game.enemys1,
 * read again on every call, so they belong to the world the last Play built. The tests rely on
 * Harness.Fresh resetting the engine, the saved data and Random to seed 1, and the assembly runs
 * tests one at a time because that state is global.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Index i follows the order of enemys1, not where the enemies stand, and the GetComponent
    /// lookup is repeated on every call.
    /// </summary>
    static EnemyCol Enemy(int i) => Harness.Game.enemys1[i].GetComponent<EnemyCol>();

    [Fact]
    public void EnemiesWakeChaseAndRecoverFromAKnockdown()
    {
        Harness.Play(d => d.currentLv = 2);
        Harness.Run("wait 1");
        // The chase is checked in two steps: one second in, enemy 1 is walking with its
        // NavMeshAgent enabled; one second later its z must be below 10.
        Assert.Equal(EnemyStatus.walk, Enemy(1).currentStatus);
        Assert.True(Enemy(1).GetComponent<NavMeshAgent>().enabled);
        Harness.Run("wait 1");
        Assert.True(Enemy(1).transform.position.z < 10);

        // BeAttack changes the status at once. The waits then bound the recovery: enemy 1 is still
        // attacked 3 s later, with the animator's last call clearing isAttackedByMove, and is
        // walking again by 3.3 s. The knockdown therefore ends between those two times.
        Enemy(1).BeAttack();
        Assert.Equal(EnemyStatus.attacked, Enemy(1).currentStatus);
        Harness.Run("wait 3");
        Assert.Equal(EnemyStatus.attacked, Enemy(1).currentStatus);
        Assert.Equal("bool isAttackedByMove=False", Enemy(1).GetComponent<Animator>().calls.Last());
        Harness.Run("wait 0.3");
        Assert.Equal(EnemyStatus.walk, Enemy(1).currentStatus);
    }

    [Fact]
    public void EnemyThreeRunsFast()
    {
        Harness.Play(d => d.currentLv = 3);
        // Level 3 is checked only through enemy 0's agent speed, read right after the start and
        // before any wait.
        Assert.Equal(7, Enemy(0).GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void EnemyFourShootsAndItsShotKnocksTheHeroDown()
    {
        Harness.Play(d => d.currentLv = 4);
        var hero = Harness.Hero.GetComponent<XR_NewPlayerCol>();
        bool shot = false, knocked = false;
        // The loop runs at most 240 single frames and stops once the hero tumbles. shot is OR-ed
        // over all frames because a shell only has to exist in some frame, not in the last one.
        for (int i = 0; i < 240 && !knocked; i++)
        {
            Engine.Step();
            shot |= Object.FindObjectsOfType<XR_EnemyPaoDanCol>().Length > 0;
            knocked |= hero.playerState == PlayerState.tumble;
        }
        Assert.True(shot);
        Assert.True(knocked);
        // A shell spawned straight from ObjPool at z -40 must be inactive 2.1 s later, and the log
        // must not hold the "was not spawned" message for it.
        var again = PoolManager.Pools["ObjPool"].Spawn("EnemyPaoDan");
        again.position = new Vector3(0, 0, -40);
        Harness.Run("wait 2.1");
        Assert.False(again.gameObject.activeSelf);
        Assert.DoesNotContain("EnemyPaoDan(Clone) was not spawned", Harness.Log.ToString());
    }

    [Fact]
    public void TouchingTheHeroKnocksItDownUntilItGetsUp()
    {
        Harness.Play(d => d.currentLv = 2);
        // Enemy 1 is placed at z 1.2 on the centre line. That is close enough that 0.1 s later the
        // hero is tumbling and being pushed toward negative z, and 1.2 s after that it walks
        // again.
        Harness.Game.enemys1[1].transform.position = new Vector3(0, 0, 1.2f);
        Harness.Run("wait 0.1");
        var hero = Harness.Hero.GetComponent<XR_NewPlayerCol>();
        Assert.Equal(PlayerState.tumble, hero.playerState);
        Assert.True(Harness.Hero.GetComponent<Rigidbody>().velocity.z < 0);
        Harness.Run("wait 1.2");
        Assert.Equal(PlayerState.walk, hero.playerState);
    }

    [Fact]
    public void KillsCountCombosUnderOneSecondAndFillTheRageUpToForty()
    {
        Harness.Play(d => d.currentLv = 2);
        var hud = Object.FindObjectOfType<XR_GamePanel>();
        var enemies = Harness.Game.enemys1.ToArray();
        Harness.Run("wait 1");
        // XuLiValue starts at 38. It is 40 after two kills and still 40 after a third kill, so 40
        // is the ceiling.
        Harness.Game.XuLiValue = 38;
        // The first two kills are 0.35 s apart and keep the combo going (1, then 2). The score
        // text goes 0, 3, 4, which fits each kill adding its combo number: 1 + 2 = 3, then + 1 =
        // 4.
        Play.KnockOff(enemies[0]);
        Harness.Run("wait 0.35");
        Assert.Equal(EnemyStatus.death, enemies[0].GetComponent<EnemyCol>().currentStatus);
        Assert.Equal(1, hud.comboCount);
        Play.KnockOff(enemies[1]);
        Harness.Run("wait 0.35");
        Assert.Equal(2, hud.comboCount);
        Assert.Equal("3", hud.currentScoreTxt.text);
        Assert.True(hud.lianjiTip.activeSelf);
        Assert.Equal(2, PoolManager.Pools["UIPool"].transform.childCount);
        Assert.Equal(40, Harness.Game.XuLiValue);
        Assert.Equal("MaxNuQiTX(Clone)", Harness.Hero.GetComponent<XR_NewPlayerCol>().MaxTX.name);
        Assert.Equal(1, Harness.Hero.GetComponent<XR_NewPlayerCol>().NuQiPao.transform.localScale.y);

        // The third kill comes 0.8 + 0.35 = 1.15 s after the second, so the combo starts again at
        // 1.
        Harness.Run("wait 0.8");
        Play.KnockOff(enemies[2]);
        Harness.Run("wait 0.35");
        Assert.Equal(1, hud.comboCount);
        Assert.Equal("4", hud.currentScoreTxt.text);
        Assert.Equal(40, Harness.Game.XuLiValue);
    }

    [Fact]
    public void ArrowsPointAtOffScreenEnemiesWhenOneToThreeAreLeft()
    {
        Harness.Play(d => d.currentLv = 12);
        var hud = Object.FindObjectOfType<XR_GamePanel>();
        // With the whole wave near the start, no arrow shows. After the hero is moved to z 60 and
        // 1.5 s pass, arrow 2 shows and points at enemy 2.
        Harness.Run("wait 0.5");
        Assert.False(hud.arrowTips[0].gameObject.activeSelf);
        Harness.Hero.transform.position = new Vector3(0, 0, 60);
        Harness.Run("wait 1.5");
        Assert.True(hud.arrowTips[2].gameObject.activeSelf);
        Assert.Same(Harness.Game.enemys1[2], hud.arrowTips[2].GetComponent<EnemyDirectTipCol>().obj);
        // Precision 0 rounds both values to whole numbers, so any y from about -910.5 to -909.5
        // passes.
        Assert.Equal(-910, hud.arrowTips[1].localPosition.y, 0);
    }
}
