/*
 * Deleting gameData4.json and reading it back makes ReadJsonData write defaults: level 1, weapon 2
 * and the first skin owned. SaveByJson then persists a change that a fresh read returns.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SavedDataTests
{
    [Fact]
    public void DefaultsAreWrittenWhenMissingAndChangesAreReadBack()
    {
        Harness.Fresh();
        string path = Path.Combine(Application.persistentDataPath, "gameData4.json");
        File.Delete(path);
        var manager = XR_DataManager.Instance;
        manager.data = manager.ReadJsonData();
        Assert.True(File.Exists(path));
        Assert.Equal(1, manager.data.currentLv);
        Assert.Equal(2, manager.data.currentWeaponID);
        Assert.True(manager.data.skinList[0]);

        manager.data.coinsCount = 123;
        manager.SaveByJson();
        Assert.Equal(123, manager.ReadJsonData().coinsCount);
    }
}
