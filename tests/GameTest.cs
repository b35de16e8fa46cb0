using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, a fresh temp data folder (PlayerPrefs, the database, MyData.txt) and the
/// player's scenes; the game's own static state is put back as a fresh start would have it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Host.SceneBuilder = Scenes.Build;
        GameManager.cur_level = 1;
        GameManager.storeInitOk = false;
        PurchaseManager.initFinish = false;
        PurchaseManager.productPrice.Clear();
        PurchaseManager.productBoby.Clear();
        homePanel.isOpen = false;
    }

    public void Dispose()
    {
        Host.Reset();
        SqliteConnection.ClearAllPools();
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    /// <summary>Builds a scene as the player does and runs its first frame.</summary>
    protected static void Start(string scene) { Scenes.Build(scene); Host.Step(0.1f); }

    protected static GameObject Find(string path) { return Host.Find(path); }

    /// <summary>A tap on the active object at path, then one frame.</summary>
    protected static void Click(string path)
    {
        Assert.True(Host.Click(Host.Find(path)), "nothing to click at " + path);
        Host.Step(0.1f);
    }

    protected static string TextAt(string path) { return Host.Find(path).GetComponent<Text>().text; }

    protected static bool Logged(string line) { return Host.Logs.Contains(line); }
}
