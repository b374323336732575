using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty prefs, a ready ad, an unpaying store and a fixed seed; Start loads the scene.</summary>
public abstract class GameTest : IDisposable
{
    protected Player player;

    protected GameTest()
    {
        PlayerPrefs.Open(null);
        UnityEngine.Random.InitState(7);
        Advertisement.ready = true;
        UnityPurchasing.pays = false;
    }

    protected void Start(params string[] lines)
    {
        player = new Player();
        Do(lines);
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines) player.Do(line);
    }

    protected static int Logged(string text)
    {
        return Engine.log.Count(l => l.Contains(text));
    }

    protected static int Pref(string key)
    {
        return PlayerPrefs.GetInt(key, -1);
    }

    /// <summary>The chip layers, a letter a cell (x + y * side + layer * side²), '.' for none.</summary>
    protected static string Layout(System.Collections.Generic.List<GameObject> chips)
    {
        int side = LevelManager.instance.currentLevelDetails.fieldCol;
        return string.Concat(chips.Skip(side * side).Select(c => c == null ? "." : c.tag.Substring(0, 1)));
    }

    /// <summary>count cells of '.', with the letter after each index put at that index.</summary>
    protected static string Cells(int count, params object[] at)
    {
        char[] cells = new string('.', count).ToCharArray();
        for (int i = 0; i < at.Length; i += 2) cells[(int)at[i]] = (char)at[i + 1];
        return new string(cells);
    }

    protected static UIManagerScript UI { get { return UIManagerScript.instance; } }

    public void Dispose()
    {
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception"));
    }
}
