using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // The tutorial's board, endless levels 1..10 and timed levels (built as level x 3) reach every key of the table;
    // the endless progress stays at most 10, where the board's numbers come from the straight generator.
    [Fact]
    public void EveryEntryOfTheDifficultyTableBuildsABoard()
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
            for (int level = 1; level <= 10; level++) build(main.NextLevel);
            for (int level = 1; level <= 60; level++)
            {
                Harness.Script<TimeMode>().level = level;
                build(() => main.BuildTimeModeLevel());
            }
        }
        for (int key = 0; key <= 60; key++) Assert.Contains(key, keys);
    }
}
