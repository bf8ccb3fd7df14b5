/*
 * Covers code outside the main play loop: an older hero controller built by hand inside a running
 * level, the resource and table loaders, and the EasyTouch demo scene. Each test starts from
 * Harness.Fresh or Harness.Play, and non-public members are reached by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class OtherTests
{
    [Fact]
    public void OlderHeroControllerSteersBlastsTumblesAndFalls()
    {
        Harness.Play(d => d.currentLv = 2);
        var go = new GameObject("OldHero");
        go.transform.position = new Vector3(4, 0, -2);
        // The object gets a Rigidbody of mass 10, a raised BoxCollider and two Animators. The
        // second Animator becomes tongAnimator, and the Tan triggers are read from it.
        go.AddComponent<Rigidbody>().mass = 10;
        go.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        go.AddComponent<Animator>();
        var hero = go.AddComponent<XR_PlayerCol>();
        hero.tongAnimator = go.AddComponent<Animator>();
        var enemy = Harness.Game.enemys1[2];
        Harness.Run("wait 0.1");
        hero.Info();

        // Dragging 100 px up for 0.2 s sets MoveSpeed to 5 and carries the hero from z -2 past
        // -1.5. Enemy 2 is then placed 3 units in front. The release stops the hero and knocks
        // that enemy down with trigger Tan.
        Harness.Run("down 540 900", "move 540 1000", "wait 0.2");
        Assert.Equal(5, hero.MoveSpeed);
        Assert.True(go.transform.position.z > -1.5f);
        enemy.transform.position = go.transform.position + new Vector3(0, 0, 3);
        Harness.Run("up");
        Assert.Equal(0, hero.MoveSpeed);
        Assert.Contains("trigger Tan", hero.tongAnimator.calls);
        Assert.Equal(EnemyStatus.attacked, enemy.GetComponent<EnemyCol>().currentStatus);

        // The extra 1 on down and up is passed to the commands as given. This press sends TanChang
        // and sets isDaZhao, which is cleared again 0.5 s later.
        Harness.Run("down 540 900 1", "up 1", "wait 0.1");
        Assert.Contains("trigger TanChang", hero.tongAnimator.calls);
        Assert.True(Harness.Game.isDaZhao);
        Harness.Run("wait 0.5");
        Assert.False(Harness.Game.isDaZhao);

        // ChangeTumble throws the hero back at about -20 on z (checked to one decimal). 1.1 s
        // later the hero has died and the level has stopped.
        hero.ChangeTumble(enemy);
        Assert.Equal(PlayerState.tumble, hero.playerState);
        Assert.Equal(-20, go.GetComponent<Rigidbody>().velocity.z, 1);
        Harness.Run("wait 1.1");
        Assert.Equal(PlayerState.die, hero.playerState);
        Assert.False(Harness.Game.isPlaying);
    }

    [Fact]
    public void LoadersFindAssetsByPathAndLogMissingData()
    {
        Harness.Fresh();
        var res = XR_ResManager.Instance;
        // LoadSprits looks under UI/ and returns the same Sprite as Resources.Load of UI/img_1.
        // Missing names give null or an empty array, and a missing table logs an Error line.
        Assert.Same(Resources.Load<Sprite>("UI/img_1"), res.LoadSprits("img_1"));
        Assert.NotNull(res.LoadeGameObjectPrefabs("Prefabs/Player/Player_1_1"));
        Assert.Null(res.LoadSkin("none"));
        Assert.Empty(res.LoadGunSprits());
        Assert.Null(res.LoadDataConfig("TabtoyDataBaseBin/none"));
        Assert.Contains("Error: Cannot find data config, path: TabtoyDataBaseBin/none", Harness.Log.ToString());

        // Good starts with the six ASCII bytes TABTOY that DataReader.ReadHeader checks, and Bad
        // does not. GetDataReader, invoked by reflection because it is non-public, therefore
        // returns a reader only for Good and logs the corruption message for Bad.
        Resources.Register("TabtoyDataBaseBin/Good", new TextAsset("TABTOY and rows"));
        Resources.Register("TabtoyDataBaseBin/Bad", new TextAsset("broken"));
        var reader = typeof(XR_BinDataReader).GetMethod("GetDataReader", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.NotNull(reader.Invoke(XR_BinDataReader.Instance, new object[] { "Good" }));
        Assert.Null(reader.Invoke(XR_BinDataReader.Instance, new object[] { "Bad" }));
        Assert.Contains("#BinDataReader#Combine file corrupted!", Harness.Log.ToString());
    }

    [Fact]
    public void EasyTouchDemoPicksCubesByLayerAndCamera()
    {
        Harness.Fresh();
        Engine.LoadFirstScene(Scenes.Demo);
        Engine.Step();
        // Cubes are indexed in FindObjectsOfType order and tapped at the screen points of their
        // centres.
        var cubes = Object.FindObjectsOfType<MeshRenderer>();
        Vector3 Middle(int i) => Camera.main.WorldToScreenPoint(cubes[i].transform.position);
        Color red = Color.red;

        // Cube 1 turns red only after Layer2 is enabled. Enabling Layer1 and tapping cube 0 turns
        // cube 0 red and sets cube 1 to the colour (60, 143, 201) / 255, while cube 2 stays
        // unpicked.
        Play.Tap(Middle(1));
        Assert.NotEqual(red, cubes[1].sharedMaterial.color);
        Harness.Run("send UI Layer2 true");
        Play.Tap(Middle(1));
        Assert.Equal(red, cubes[1].sharedMaterial.color);
        Harness.Run("send UI Layer1 true");
        Play.Tap(Middle(0));
        Assert.Equal(red, cubes[0].sharedMaterial.color);
        Assert.Equal(new Color(60f / 255f, 143f / 255f, 201f / 255f), cubes[1].sharedMaterial.color);
        Assert.NotEqual(red, cubes[2].sharedMaterial.color);

        // Cube 3 is tapped where Camera2 sees it, and it is picked only after AddCamera2.
        var cam2 = GameObject.Find("Camera2").GetComponent<Camera>();
        Vector3 other = cam2.WorldToScreenPoint(cubes[3].transform.position);
        Play.Tap(other);
        Assert.NotEqual(red, cubes[3].sharedMaterial.color);
        Harness.Run("send UI AddCamera2 true");
        Play.Tap(other);
        Assert.Equal(red, cubes[3].sharedMaterial.color);

        // With auto select off, a tap picks nothing. After the settings are restored, the 3D
        // pickable mask holds layers 0 and 9: 1 << 9 | 1 = 513.
        Harness.Run("send UI SetAutoSelect false", "send UI SetAutoUpdate true");
        Play.Tap(Middle(1));
        Assert.NotEqual(red, cubes[1].sharedMaterial.color);
        Harness.Run("send UI SetAutoSelect true", "send UI Layer1 false", "send UI AddCamera2 false");
        Assert.Equal(1 << 9 | 1, (int)HedgehogTeam.EasyTouch.EasyTouch.Get3DPickableLayer());

        // Reloading the demo destroys the old cubes, so cubes[0] compares false, and the current
        // scene is still Demo.
        Harness.Run("send UI LoadExample " + Scenes.Demo, "wait 0.1");
        Assert.False(cubes[0]);
        Assert.Equal(Scenes.Demo, Engine.CurrentScene);
    }
}
