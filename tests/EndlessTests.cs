/*
 * Plays endless mode through the harness: the first-launch intro and tutorial, level after level
 * solved by taps, and a quit and relaunch that must bring back the same board and hint.
 * SwapOneHome reads the equations off the stage and taps one pair, and Solve repeats it until the
 * stage reports a clean level. NextLevel presses the next button and waits out the transition.
 * StartPastTheTutorial chains these steps so other tests begin on level 2. Main and Stage are
 * looked up on every use, so they follow each relaunch.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    static Main Main { get { return Harness.Script<Main>(); } }
    static StageSet Stage { get { return GameObject.Find("EV_Stage").GetComponent<StageSet>(); } }
    /// <summary>
    /// The saved level is the second ^-separated field of the save file's first line.
    /// </summary>
    static int SavedLevel(string data) { return int.Parse(File.ReadAllLines(Path.Combine(data, "PlayerData.txt"))[0].Split('^')[1]); }

    /// <summary>
    /// Tiles are found by name: EqualVisual followed by the equation's ID, then ElementSp followed
    /// by the slot.
    /// </summary>
    static GameObject Tile(int equation, int slot) { return GameObject.Find("EqualVisual" + equation + "/ElementSp" + slot); }

    // One swap by taps that brings an element home: the tile of a slot holding a stranger, then the tile holding the slot's own element.
    static bool SwapOneHome()
    {
        List<EqualData> pool = new List<EqualData>();
        foreach (EqualVisual ev in GameObject.Find("EV_Stage").GetComponentsInChildren<EqualVisual>()) pool.Add(ev.GetData());
        foreach (EqualData ed in pool)
            for (int x = 0; x < ed.Length; x++)
            {
                // A value of -1 marks an empty slot, which has no element to move.
                if (ed.ElementsData[x].ElementsValue == -1) continue;
                EqualElementsData e = ed.ElementsData[x];
                if (e.ParentID == ed.ID && e.Index == x) continue;
                // Looks for the element that belongs in slot x of ed. Swapping it with the
                // stranger puts it home, so every swap lowers the count of misplaced elements by
                // at least one.
                foreach (EqualData other in pool)
                    for (int y = 0; y < other.Length; y++)
                        if (other.ElementsData[y].ElementsValue != -1 && other.ElementsData[y].ParentID == ed.ID && other.ElementsData[y].Index == x)
                        {
                            Harness.Tap(Tile(ed.ID, x), 0.1f);
                            Harness.Tap(Tile(other.ID, y), 0.6f);
                            return true;
                        }
            }
        // False means every element is already in its home slot.
        return false;
    }

    public static void Solve()
    {
        // Each pass must find a swap, and 20 passes bound the loop if the board never clears.
        for (int i = 0; i < 20 && !Stage.isCleanLevel(); i++) Assert.True(SwapOneHome());
        Assert.True(Stage.isCleanLevel());
    }

    // The tutorial's marked tiles, tapped in pairs as the shuffle moved them.
    static void TapMarkedPairs()
    {
        List<GameObject> marked = Harness.Script<GameUI>().newbieGO;
        // Pairs are taken as (0,1), (2,3) and so on; an odd last tile is left untapped.
        for (int i = 0; i + 1 < marked.Count; i += 2)
        {
            Harness.Tap(marked[i]);
            Harness.Tap(marked[i + 1]);
        }
    }

    // A first launch: the intro, a click, the tutorial solved, the next level built and in place.
    public static string StartPastTheTutorial(int seed)
    {
        string data = Harness.Start(seed: seed);
        // Five seconds cover the intro before the click at screen point 375, 667 starts play.
        Harness.Wait(5);
        Example.Program.Execute("click 375 667");
        Harness.Wait(2);
        TapMarkedPairs();
        NextLevel();
        Harness.Wait(1); // the board is still sliding in from the right, partly off the screen
        return data;
    }

    public static void NextLevel()
    {
        Harness.Wait(1);
        // The next button must already be showing, which proves the level was solved.
        Assert.True(Harness.Script<GameUI>().NextBtn.gameObject.activeSelf);
        Example.Program.Execute("send Script GameUI.NextLevel");
        // Six seconds let the next board be built and slide in.
        Harness.Wait(6);
    }

    [Fact]
    public void TheTutorialAnswersOnlyItsMarkedTilesAndTheirSwapSolvesLevelOne()
    {
        string data = Harness.Start();
        Assert.True(Harness.Find("Canvas/Newbie").activeSelf);
        Transform title = Harness.Find("Canvas/HellowWorld/title").transform;
        Harness.Wait(1);
        // At one second the title is still at zero scale. A click before its animation ends leaves
        // the mode at None, while the same click four seconds later starts endless play.
        Assert.Equal(0f, title.localScale.x);
        Example.Program.Execute("click 375 667");
        Assert.Equal(Main.PlayMode.None, Main.mode);
        Harness.Wait(4);
        Assert.Equal(1f, title.localScale.x, 3);
        Example.Program.Execute("click 375 667");
        Assert.Equal(Main.PlayMode.Endless, Main.mode);
        Harness.Wait(2);
        GameUI ui = Harness.Script<GameUI>();
        // The tutorial marks four tiles and starts unsolved.
        Assert.Equal(4, ui.newbieGO.Count);
        Assert.False(Stage.isCleanLevel());

        // Every tile of the tutorial's board is marked: unmark one for a moment to see it ignored.
        GameObject other = ui.newbieGO[3];
        ui.newbieGO.Remove(other);
        // A tap on a tile missing from the marked list selects nothing, so its status circle stays
        // off.
        Harness.Tap(other);
        Assert.False(other.transform.Find("StatusCircle").gameObject.activeSelf);
        ui.newbieGO.Add(other);

        Harness.Tap(ui.newbieGO[0]);
        Assert.True(ui.newbieGO[0].transform.Find("StatusCircle").gameObject.activeSelf);
        Harness.Tap(ui.newbieGO[1]);
        // The first pair leaves the tutorial board unsolved; the second pair solves it.
        Assert.False(Stage.isCleanLevel());
        Harness.Tap(ui.newbieGO[2]);
        Harness.Tap(ui.newbieGO[3]);
        Assert.True(Stage.isCleanLevel());
        NextLevel();
        // Moving on saves level 1 while the display shows level 2.
        Assert.Equal(1, SavedLevel(data));
        Assert.Equal("2", ui.LevelNumber.text);
        Assert.False(Stage.isCleanLevel());
    }

    [Fact]
    public void LevelsAreSolvedByTapsAndTheSameTileTwiceOnlyDeselects()
    {
        string data = StartPastTheTutorial(3);

        GameObject tile = Tile(0, 0);
        string before = Main.GetSaveData();
        Harness.Tap(tile);
        // A second tap on the same tile clears the selection without a swap, so the save data is
        // unchanged.
        Harness.Tap(tile);
        Assert.False(tile.transform.Find("StatusCircle").gameObject.activeSelf);
        Assert.Equal(before, Main.GetSaveData());

        // Each level finished and left raises the saved level to that level's number.
        for (int level = 2; level <= 5; level++)
        {
            Solve();
            NextLevel();
            Assert.Equal(level, SavedLevel(data));
        }
    }

    [Fact]
    public void AQuitMidLevelResumesTheSameBoardAndHintsFromTheMenu()
    {
        string data = StartPastTheTutorial(5);
        Solve();
        NextLevel();
        Solve();
        NextLevel();  // level 3, whose link level is -1
        Example.Program.Execute("send Script GameUI.ShowTips");
        // The hint takes a few seconds to appear, and exactly one is recorded.
        Harness.Wait(4);
        Assert.Single(Main.EM.tipsPool);
        string hint = Main.EM.tipsPool[0];
        string board = Main.GetSaveData();
        Engine.Quit();
        // a relaunch that saves from the menu before going back to play keeps the board's hint
        Harness.Start(data: data);
        Harness.Wait(2);
        Engine.Quit();

        // Static fields survive between launches within one test process, so this one is reset by
        // hand.
        Main.LinkLevel = 0;  // as in a new process
        Harness.Start(data: data);
        Harness.Wait(2);
        Assert.True(Harness.Find("Canvas/HellowWorld/EndlessBtn").activeSelf);
        // On later launches the tutorial object is absent and the endless button is shown.
        Assert.Null(Harness.Find("Canvas/Newbie"));
        Example.Program.Execute("send Canvas/HellowWorld HelloWorld.GoToEndlessMode");
        Harness.Wait(2);
        // The board and its hint come back unchanged, and pd.tips reads 3.
        Assert.Equal(board, Main.GetSaveData());
        Assert.Equal(new List<string> { hint }, Main.EM.tipsPool);
        Assert.Equal(3, GameData.instance().pd.tips);

        Example.Program.Execute("send Canvas/HellowWorld HelloWorld.BackToMenu");
        // Going back to the menu clears the mode, returns the camera to y 12.2 and empties the
        // equation pool.
        Harness.Wait(1.5f);
        Assert.Equal(Main.PlayMode.None, Main.mode);
        Assert.Equal(12.2f, Camera.main.transform.position.y, 2);
        Assert.Equal(0, Main.EM.GetPoolCount());
        Assert.True(Harness.Find("Canvas/HellowWorld/TimeBtn").activeSelf);
    }
}
