/*
 * Boots the first scene and checks start-up: the portrait screen, the signature toast, SDK and
 * rank setup, the switch request that sets isOpenRedPacket, and loading the scene for the saved
 * level. When the switch request fails or returns something that isn't JSON, red packets stay off
 * but the level still loads.
 */
using System;
using System.IO;
using System.Linq;
using lygame;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartRefusesTheSignatureInitialisesTheSdkAndLoadsTheCurrentLevel()
    {
        Harness.Boot();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal("签名无效", LyGames.LastToast);
        string log = Harness.Log.ToString();
        Assert.Contains("[sdk] init", log);
        Assert.Contains("UpdateRankInfo retCode: 0", log);
        Assert.StartsWith("游客", GameRank.DefaultUser.userName);
        Assert.True(XR_GameLoder.isOpenRedPacket);
        Assert.Equal("LV_1", Engine.CurrentScene);
        Assert.True(Harness.Find("Canvas/MainPanel").activeSelf);
    }

    [Theory]
    [InlineData(10, "LV_10")]
    [InlineData(11, "LV1")]
    [InlineData(40, "LV30")]
    [InlineData(41, "LV13")]
    [InlineData(59, "LV16")]
    [InlineData(70, "LV12")]
    public void LevelMapsToItsScene(int level, string scene)
    {
        // Levels up to 10 use the LV_ names, level 11 maps to LV1 and level 40 to LV30. The higher
        // levels are pinned to the scenes listed.
        Harness.Boot(d => d.currentLv = level);
        Assert.Equal(scene, Engine.CurrentScene);
    }

    [Fact]
    public void FailedSwitchRequestLeavesRedPacketsOff()
    {
        Harness.Boot(redPacketsOn: false);
        Assert.False(XR_GameLoder.isOpenRedPacket);
        Assert.False(Harness.Data.isOpenRedPacket);
        Assert.False(Harness.Find("Canvas/RedPacketPanel"));
        Assert.False(Harness.Find("Canvas/MainPanel/btnTX"));
        Assert.Equal("LV_1", Engine.CurrentScene);
    }

    [Fact]
    public void SwitchAnswerThatIsNotJsonLeavesRedPacketsOffAndLoadsTheLevel()
    {
        // A per-process temp folder holds an answer that isn't JSON, and WWW_MAP points the switch
        // request's host at that folder so the request reads this file.
        string folder = Path.Combine(Path.GetTempPath(), "game-switch-busy-" + Environment.ProcessId);
        Directory.CreateDirectory(Path.Combine(folder, "api"));
        File.WriteAllText(Path.Combine(folder, "api", "get_game_switch"), "<html>busy</html>");
        Harness.Fresh();
        Environment.SetEnvironmentVariable("WWW_MAP", "https://game-switch.example/=" + folder + "/");
        Engine.LoadFirstScene(Scenes.First);
        // Half a second is enough for the answer to fail to parse and for the menu to load.
        Engine.RunSeconds(0.5f);
        Assert.False(XR_GameLoder.isOpenRedPacket);
        Assert.False(Harness.Find("Canvas/MainPanel/btnTX"));
        Assert.Equal("LV_1", Engine.CurrentScene);
    }

    [Fact]
    public void BackKeyOpensTheExitDialogAndQuits()
    {
        Harness.Boot();
        // Escape acts as the back key.
        Harness.Run("key Escape");
        Assert.Contains("[exit dialog] confirmed", Harness.Log.ToString());
        Assert.True(Engine.QuitRequested);
    }
}
