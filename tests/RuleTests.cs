/*
 * Checks rules the job tests rely on but cannot observe directly: the parsed level data, denied
 * and cancelled moves, rotation about the centre of an odd board, and ad and store results. It
 * also covers the points arithmetic and event, score order, reuse of pooled chips, and how level
 * pages fill, refill and return their chips.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on that no job test reaches.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void LevelHandler_ReadsIdsSizesAndChipsInCellOrder()
    {
        Start();
        var levels = LevelHandler.instance.levelSetList;
        // Levels are read in id order, and level 3 is the 5×5×2 board.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, levels.Select(l => l.id));
        Assert.Equal(new Vector3(5f, 5f, 2f), levels[2].size3D);
        int[] start = levels[0].startInts;
        Assert.Equal(32, start.Length);
        // Level 1's start is stored cell by cell: blue at 0, green at 1, yellow at 16 on layer 1;
        // its finish has yellow at 17.
        Assert.Equal(new[] { (int)ChipsType.Blue, (int)ChipsType.Green }, start.Take(2));
        Assert.Equal((int)ChipsType.Yellow, start[16]);
        Assert.Equal((int)ChipsType.Yellow, levels[0].finishedInts[17]);
    }

    [Fact]
    public void AFullColumnIsDenied_AndTappingTheSelectedChipDeselectsIt()
    {
        PlayerPrefs.SetInt(LevelUIManager.unlockedLevStr + 3, 1);
        // Column (2,2) already holds two chips on a 2-layer board, so the drop is denied and no
        // move is counted.
        Start("click Play", "tile 3", "tap 0 0", "tap 2 2");
        Assert.Equal(1, Logged("sound: denied"));
        Assert.Equal(0, LevelManager.instance.move);
        // Raw index 25 skips the 25 leading entries, so it is cell 0: the white chip at (0,0).
        GameObject white = LevelManager.instance.chips3DList[25];
        // Tapping the selected chip again deselects it and its colour returns to white.
        Do("tap 0 0");
        Assert.Equal(Color.white, white.GetComponent<SpriteRenderer>().color);
        // With nothing selected, tapping (4,4) selects its chip, the second select sound, instead
        // of moving anything.
        Do("tap 4 4");
        Assert.Equal(0, LevelManager.instance.move);
        Assert.Equal(2, Logged("sound: select"));
    }

    [Fact]
    public void ASideFiveBoard_TurnsAboutItsCentreCell()
    {
        PlayerPrefs.SetInt(LevelUIManager.unlockedLevStr + 3, 1);
        Start("click Play", "tile 3", "key A");
        // Key A turns the 5×5 board the other way about (2,2): white (0,0) goes to 20 and P (4,4)
        // goes to 4, while the Y/C column at the centre stays.
        Assert.Equal(Cells(50, 20, 'W', 4, 'P', 12, 'Y', 37, 'C'), Layout(LevelManager.instance.chips3DList));
        Assert.Equal(Cells(50, 20, 'P', 4, 'W', 12, 'C', 37, 'Y'), Layout(LevelManager.instance.grayChipsList));
    }

    [Fact]
    public void NoRewardButton_WhileNoVideoIsReady()
    {
        Advertisement.ready = false;
        Start("click Play");
        // The Reward button exists only while Advertisement.ready is true.
        Assert.DoesNotContain(Player.Buttons(), b => b.name == "Reward");
    }

    [Fact]
    public void AStoreThatPays_AddsThePackAndClosesTheShop()
    {
        UnityPurchasing.pays = true;
        // Once the store pays, the 99 pack adds 99 points and closes the shop.
        Start("click Purchase", "click NintyNinePoints");
        Assert.Equal(99, GameManagerScript.GetPoints());
        Assert.False(UI.pointsPannel.activeSelf);
    }

    [Fact]
    public void Points_AddedAndSpent_ReachPrefsAndListeners_AndScoreFavoursFewMoves()
    {
        Start();
        int told = -1;
        GameManagerScript.OnPointsChanged += p => told = p;
        GameManagerScript.AddPoints(5);
        // Worked numbers: 5 − 3 leaves 2 in prefs, and the event reports the same 2.
        GameManagerScript.AddPoints(-3);
        Assert.Equal(2, PlayerPrefs.GetInt(LevelUIManager.unlockepointsStr));
        Assert.Equal(2, told);
        // A first argument of 1 scores 180, above 170 for 2, even with a second argument of 20
        // against 3.
        GameManagerScript.CalculateScore(2, 3);
        Assert.Equal(170, GameManagerScript.score);
        GameManagerScript.CalculateScore(1, 20);
        Assert.Equal(180, GameManagerScript.score);
    }

    [Fact]
    public void APooledChip_IsHandedOutAgainWithItsColliderOn()
    {
        Start();
        IPoolObj chip = ObjectPoolScript.instance.GetGO(ChipsType.Blue, true);
        // Disabling the collider before returning the chip checks that the pool turns it back on
        // when handing the chip out again.
        chip.collider.enabled = false;
        chip.DestroyPool();
        Assert.False(chip.gameObject.activeSelf);
        Assert.Same(chip, ObjectPoolScript.instance.GetGO(ChipsType.Blue, true));
        Assert.True(chip.collider.enabled);
        Assert.True(chip.gameObject.activeSelf);
    }

    [Fact]
    public void TheLevelList_ListsEachLevelOnceEachTimeItOpens()
    {
        // Reopening the list, and returning from a level, must not add a second set of tiles.
        Start("click Play", "click Back", "click Play");
        Assert.Equal("12345", Tiles());
        Do("tap 0 20", "click Levels");
        Assert.Equal("12345", Tiles());
    }

    [Fact]
    public void ALevelPage_ShowsItsLevelAndHandsItsChipsBackWhenItLeaves()
    {
        Start("click Play");
        IntistiateLev page = LevelUIManager.instance.uiGOList[0].GetComponent<IntistiateLev>();
        Assert.Equal(1, page.showNumbers.currentLev);
        IPoolObj[] chips = page.childGOList.Where(c => c != null).ToArray();
        // Each page holds level 1's start chips on layer 9 followed by its finish chips on layer
        // 8.
        Assert.Equal("BGYBGY", string.Concat(chips.Select(c => c.gameObject.tag[0])));
        Assert.Equal(new[] { 9, 9, 9, 8, 8, 8 }, chips.Select(c => c.gameObject.layer));
        // Three pages to the right, the first page is dropped and its chips go back to the pool,
        // inactive.
        Do("click Right", "click Right", "click Right");
        Assert.Null(LevelUIManager.instance.uiGOList[0]);
        Assert.All(chips, c => Assert.Same(ObjectPoolScript.instance.transform, c.transform.parent));
        Assert.All(chips, c => Assert.False(c.gameObject.activeSelf));
    }

    static string Tiles()
    {
        // One character per tile, in Engine.All order, taken from each tile's child Text.
        return string.Concat(Engine.All<ButtonSystem.LevelTileUI>().Select(t => t.GetComponentInChildren<Text>().text));
    }
}
