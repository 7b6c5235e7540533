/*
 * Drives the two challenge modes end to end through the harness, starting each one from the title
 * menu. Launch writes save files into a fresh temporary folder so the menu opens past level 1. It
 * then starts the game on a fixed seed and clicks a menu button. Solve plays whatever board the
 * stage holds by tapping tile pairs. Each test reads on-screen texts, dialog visibility and the
 * harness log after timed waits, so the wait lengths decide which state every assertion sees.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 5 and 6: the timed challenge and the five-board challenge, from the title menu as the player runs them.
public class ChallengeTests
{
    /// <summary>A launch past level 1 (the menu shows), then a menu button's click.</summary>
    static string Launch(int seed, string button)
    {
        // A GUID-named folder gives every launch its own save files, so one test's progress never
        // carries into another.
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        // The save line is written before Harness.Start so the game reads it on launch; the win
        // test later reads this same file back.
        File.WriteAllText(Path.Combine(data, "PlayerData.txt"), "4^1^1^default,0,0,0^^1^0^0,1,1,1\n");
        File.WriteAllText(Path.Combine(data, "FileData.txt"), "1,0\n"); // English chosen
        Harness.Start(data: data, seed: seed);
        Harness.Wait(3);
        // The wait before the click gives the menu time to show, and the wait after it lets the
        // chosen mode come up before the caller checks it.
        Send("Canvas/HellowWorld HelloWorld." + button);
        Harness.Wait(1.6f);
        return data;
    }

    static void Send(string what) { Example.Program.Execute("send " + what); }
    static string Text(string path) { return Harness.Find(path).GetComponent<Text>().text; }
    static bool Shown(string path) { return Harness.Find(path).activeInHierarchy; }

    /// <summary>
    /// Solves the board on the stage by taps: each swap brings a tile's element home (its ParentID,
    /// Index), until a new board replaces it or the board is solved; then the new board's slide-in.
    /// </summary>
    static void Solve()
    {
        StageSet stage = GameObject.Find("EV_Stage").GetComponent<StageSet>();
        // The private list is read by reflection. It is the stage's own List object, so the loop
        // condition sees visuals being added and removed as they happen.
        List<GameObject> pool = (List<GameObject>)Harness.Field(stage, "visualPool");
        GameObject first = pool[0];
        // Stops once the stage is clean, once the list empties, once its first visual is no longer
        // the one seen at the start (a new board has replaced it), or after 20 swaps.
        for (int swaps = 0; swaps < 20 && pool.Count > 0 && pool[0] == first && !stage.isCleanLevel(); swaps++)
        {
            GameObject a = null, b = null;
            foreach (GameObject ev in pool)
            {
                EqualData d = ev.GetComponent<EqualVisual>().GetData();
                // The a == null test ends the search at the first misplaced element in pool order,
                // and later equations leave a and b as they are. Slots with a negative value are
                // empty and skipped.
                for (int i = 0; i < d.Length && a == null; i++)
                {
                    EqualElementsData e = d.ElementsData[i];
                    if (e.ElementsValue < 0 || (e.ParentID == d.ID && e.Index == i)) continue;
                    a = ev.transform.FindChild("ElementSp" + i).gameObject;
                    // The partner tile is the slot where this element belongs: the equation whose
                    // ID is its ParentID, at child ElementSp plus its Index. Swapping the two puts
                    // this element home.
                    b = pool.Find(o => o.GetComponent<EqualVisual>().GetData().ID == e.ParentID).transform.FindChild("ElementSp" + e.Index).gameObject;
                }
            }
            Harness.Tap(a, 0.1f);
            Harness.Tap(b, 0.6f);
        }
        // Checks that the loop ended because the board was done, not because it ran out of swaps.
        Assert.True(pool.Count == 0 || pool[0] != first || stage.isCleanLevel());
        Harness.Wait(1.6f);
    }

    [Fact]
    public void TimedRunThroughTimeoutContinueAndScore()
    {
        Launch(3, "GotoTimeMode");
        // TimeMode is read directly so its time field can be checked after each step.
        TimeMode tm = Harness.Script<TimeMode>();
        Assert.Equal("1", Text("Canvas/TimeUI/LevelUI/LevelText"));
        Assert.Contains("23.5s , Level 1", Text("Canvas/TimeUI/Pop/Text"));
        Solve();
        Assert.Equal("2", Text("Canvas/TimeUI/LevelUI/LevelText"));
        // Solving level 1 raises the clock above its 23.5 seconds; the range allows for the time
        // spent tapping.
        Assert.InRange(tm.time, 24f, 27f);
        // 27 seconds outlasts whatever time remains, so the clock reaches zero and the continue
        // offer appears.
        Harness.Wait(27);
        Assert.True(Shown("Canvas/ContinueDialog"));
        Assert.Equal("0.0s", Text("Canvas/TimeUI/timebar/TimeText"));
        Send("Script TimeMode.WatchAD");
        Harness.Wait(1.5f);
        Assert.Contains("-> Script.IncentivizeAdsSuccessCallBack", Harness.Log.ToString());
        Assert.False(Shown("Canvas/ContinueDialog"));
        // Watching the ad closes the dialog and puts 25 to 27 seconds back on the clock.
        Assert.InRange(tm.time, 25f, 27f);
        Harness.Wait(27);
        // A second timeout goes straight to the score with no second continue offer. The score is
        // the level reached, 2, and it is posted to a leaderboard whose name ends in _timing.
        Assert.True(Shown("Canvas/ScoreDialog"));
        Assert.False(Shown("Canvas/ContinueDialog"));
        Assert.Equal("2", Text("Canvas/ScoreDialog/ScoreText"));
        Assert.Contains("Leaderboard(score: 2, board: ", Harness.Log.ToString());
        Assert.Contains("_timing\")", Harness.Log.ToString());
        Send("Script TimeMode.HideScore");
        // Retry restarts at level 1 with the challenge still running; only the back button
        // followed by ExitTimeMode ends it and empties the stage.
        Send("Script TimeMode.Retry");
        Harness.Wait(1);
        Assert.False(Shown("Canvas/ScoreDialog"));
        Assert.Equal("1", Text("Canvas/TimeUI/LevelUI/LevelText"));
        Assert.True(tm.isStartChallenge);
        Send("Canvas/HellowWorld HelloWorld.BackToMenu"); // the back button
        Send("Canvas/HellowWorld HelloWorld.ExitTimeMode");
        Harness.Wait(1);
        Assert.False(tm.isStartChallenge);
        Assert.Equal(0, GameObject.Find("EV_Stage").transform.childCount);
    }

    [Fact]
    public void FiveBoardRunToItsWin()
    {
        string data = Launch(5, "GotoChallengeAdvertMode");
        Assert.True(Shown("Canvas/IntroduceUI"));
        Send("Script AdvertMode.StartChallenge");
        // One engine step lets the challenge set its 1/5 counter and its 50-second clock.
        Engine.Step();
        Assert.Equal("1/5", Text("Canvas/ModeUI/Image/UIText"));
        Assert.Equal("50.0s", Text("Canvas/ModeUI/timebar/TimeText"));
        Solve();
        Assert.Equal("2/5", Text("Canvas/ModeUI/Image/UIText"));
        // Each solved board adds 25 seconds.
        Assert.Contains("+25s , Level 2/5", Text("Canvas/ModeUI/Pop/Text"));
        // These are boards two to five. After the last one the counter stays at 5/5, and the win
        // dialog offers GetBtn instead of a retry.
        for (int board = 2; board <= 5; board++) Solve();
        Assert.Equal("5/5", Text("Canvas/ModeUI/Image/UIText"));
        Assert.True(Shown("Canvas/ResponderDialog/GetBtn"));
        Assert.False(Shown("Canvas/ResponderDialog/RetryButton"));
        Assert.Equal(Phrases("挑战成功"), Text("Canvas/ResponderDialog/WordText"));
        // The win also leaves 0 in the third ^-separated field of the save file.
        Assert.Equal("0", File.ReadAllText(Path.Combine(data, "PlayerData.txt")).Split('^')[2]);
    }

    [Fact]
    public void FiveBoardRunToItsLoss()
    {
        Launch(7, "GotoChallengeAdvertMode");
        Send("Script AdvertMode.StartChallenge");
        // 51 seconds is one more than the clock starts with, and nothing is solved, so the run is
        // lost.
        Harness.Wait(51);
        Assert.True(Shown("Canvas/ResponderDialog/RetryButton"));
        Assert.True(Shown("Canvas/ResponderDialog/MenuButton"));
        Assert.False(Shown("Canvas/ResponderDialog/GetBtn"));
        Assert.Equal(Phrases("挑战失败"), Text("Canvas/ResponderDialog/WordText"));
        // The loss shows an ad through the platform layer, which the harness logs.
        Assert.Contains("[platform] ShowAd()", Harness.Log.ToString());
        // Retry returns to the intro screen, hides the dialog and empties the stage.
        Send("Script AdvertMode.Retry");
        Harness.Wait(1.5f);
        Assert.True(Shown("Canvas/IntroduceUI"));
        Assert.False(Shown("Canvas/ResponderDialog"));
        Assert.Equal(0, GameObject.Find("EV_Stage").transform.childCount);
    }

    /// <summary>
    /// Fetches the current language's text for a key, so the dialog checks hold whichever language
    /// is set.
    /// </summary>
    static string Phrases(string name) { return Lean.Localization.LeanLocalization.GetTranslationText(name); }
}
