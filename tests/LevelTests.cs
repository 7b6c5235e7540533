using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // The tutorial's board, endless levels 1..60 (past 10 the decoy generator joins in) and timed levels (built as
    // level x 3) reach every key of the table; a build that never ends fails the test instead of hanging it.
    [Fact]
    public void EveryEntryOfTheDifficultyTableBuildsABoard()
    {
        System.Threading.Tasks.Task run = System.Threading.Tasks.Task.Run(BuildEveryEntry);
        Assert.True(run.Wait(System.TimeSpan.FromSeconds(90)), "a level build froze");
        run.GetAwaiter().GetResult();
    }

    static void BuildEveryEntry()
    {
        Harness.Start();
        Harness.Wait(1);
        Main main = Harness.Script<Main>();
        StageSet stage = GameObject.Find("EV_Stage").GetComponent<StageSet>();
        HashSet<int> keys = new HashSet<int>();
        System.Action<System.Action> build = b =>
        {
            b();
            keys.Add((int)Harness.Field(main, "previousDifficult"));
            Assert.True(main.EM.GetPoolCount() >= 2);
            Assert.False(stage.isCleanLevel());
            main.CleanBoard();
            Engine.Step();
        };
        build(main.TestLevel);
        for (int pass = 0; pass < 4; pass++)
        {
            GameData.instance().pd.level = 0;
            for (int level = 1; level <= 60; level++) build(main.NextLevel);
            for (int level = 1; level <= 60; level++)
            {
                Harness.Script<TimeMode>().level = level;
                build(() => main.BuildTimeModeLevel());
            }
        }
        for (int key = 0; key <= 60; key++) Assert.Contains(key, keys);
    }
}
