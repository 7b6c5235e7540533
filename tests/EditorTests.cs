using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Dir = EqualVisual.Direction;

// Job 12: the level editor on the Editor scene, as the player runs it (on a copy of the stored maps).
public class EditorTests
{
    static void Run(params string[] lines) { foreach (string l in lines) Example.Program.Execute(l); }
    static string Field(string name) { return Harness.Find("Canvas/" + name).GetComponent<InputField>().text; }
    static StageSet Stage { get { return GameObject.Find("EV_Stage").GetComponent<StageSet>(); } }
    static List<GameObject> Pool() { return (List<GameObject>)Harness.Field(Stage, "visualPool"); }
    static string[] Maps(string file) { return File.ReadAllText(file).Split(';').Select(m => m.Trim()).ToArray(); }

    /// <summary>(The Editor scene,) a new map, and an equation of three at dot 2:5 to the right (cells 2..8 of row 5, elements at 4, 6, 8).</summary>
    static void NewMapWithOneEquation(bool start = true)
    {
        if (start) { Harness.Start("Editor"); Harness.Wait(0.5f); }
        Run("send Editor EditorMain.AddMap", "tap 2:5", "set Canvas/panel/LengthDD 3", "set Canvas/panel/DirectionDD Right", "send Editor EditorMain.OK");
        Assert.Single(Pool());
    }

    static bool Fits(int x, int y, Dir d, int length) { return Fits(x, y, d, length, out _, out _, out _); }
    static bool Fits(int x, int y, Dir d, int length, out GameObject root, out int index, out int link)
    {
        return Stage.isSpaceEditMode(x, y, d, length * 2 + 1, out root, out index, out link);
    }

    /// <summary>A folder holding a copy of the stored maps (Resources/EditorData.txt), for the scenes' assets.</summary>
    static string CopyOfTheMaps(out string file)
    {
        string assets = Path.Combine(Path.GetTempPath(), "game-assets-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(assets, "Resources"));
        file = Path.Combine(assets, "Resources", "EditorData.txt");
        File.Copy(Path.Combine(Harness.Root, "src", "Resources", "EditorData.txt"), file);
        return assets;
    }

    [Fact]
    public void AMapMadeInTheEditorIsSavedRenamedAndReadByTheGame()
    {
        string assets = CopyOfTheMaps(out string file);
        string[] stored = Maps(file);

        Harness.Start("Editor", assets: assets);
        Harness.Wait(0.5f);
        // the stored maps listed in NameComparer's order, the first one shown
        List<string> names = stored.Select(m => m.Split('@')[0]).ToList();
        names.Sort(new NameComparer());
        Dropdown list = Harness.Find("Canvas/DataDD").GetComponent<Dropdown>();
        Assert.Equal(names, list.options.Select(o => o.text));
        Assert.Equal(names[0].Split(',')[0], Field("NameIF"));
        Assert.Equal(int.Parse(names[0].Split(',')[1]), Pool().Count);
        NewMapWithOneEquation(false);
        Assert.Equal("New", list.options.Last().text);

        // a second equation across the first one's element 0 links to it: one tile for both
        Run("tap 4:3", "set Canvas/panel/LengthDD 2", "set Canvas/panel/DirectionDD Up", "send Editor EditorMain.OK", "wait 0.1");
        EqualVisual first = Pool()[0].GetComponent<EqualVisual>(), second = Pool()[1].GetComponent<EqualVisual>();
        Assert.Same(first.GetData(), second.GetData().Node);
        Assert.Equal(0, second.GetData().NodeDataIndex);
        Assert.Equal(-1, second.GetData().ElementsData[0].ElementsValue);
        Assert.True(second.transform.FindChild("ElementSp0") == null);
        Assert.True(Vector2.Distance((Vector2)first.transform.FindChild("ElementSp0").position, (Vector2)second.transform.FindChild("ElementLinkSp0").position) < 0.01f);

        // named and saved beside the stored maps; renamed; another map chosen and deleted
        Run("set Canvas/NameIF zz01", "set Canvas/LevelIF 1", "send Editor EditorMain.ChangeName");
        Assert.Equal(stored.Append(Maps(file).Last()), Maps(file));
        Assert.StartsWith("zz01,2,1,1@", Maps(file).Last());
        Run("set Canvas/NameIF zz02", "send Editor EditorMain.ChangeName");
        Assert.Equal("zz02,2,1,1", list.options.Last().text);
        Assert.DoesNotContain(Maps(file), m => m.StartsWith("zz01"));
        Run("set Canvas/DataDD m05,4,0,1");
        Assert.Equal(("m05", "1"), (Field("NameIF"), Field("LevelIF")));
        Assert.Equal(4, Pool().Count);
        Run("send Editor EditorMain.DeleteMap");
        Assert.DoesNotContain("m05,4,0,1", list.options.Select(o => o.text));
        string zz02 = Maps(file).Single(m => m.StartsWith("zz02,2,1,1@"));
        Assert.Equal(stored.Where(m => !m.StartsWith("m05,")).Append(zz02), Maps(file));

        // a new start of the game reads it among the maps of its key (count, threes, structure)
        Harness.Start("Main", assets: assets);
        Harness.Wait(0.1f);
        var byKey = (Dictionary<string, string>)Harness.Field(Harness.Script<Main>(), "configKeyData");
        Assert.Contains("zz02,2,1,1", byKey["2,1,1"].Split('/'));
        Assert.Equal(zz02, ((Dictionary<string, string>)Harness.Field(Harness.Script<Main>(), "fileData"))["zz02,2,1,1"].Trim());
    }

    // Save right after Add map (pressed twice): the new map is stored without the empty "New" placeholder; saved
    // again under another name, it takes its own place; the game reads every map.
    [Fact]
    public void SaveAfterAddMapStoresTheNewMapAndNoEmptyEntry()
    {
        string assets = CopyOfTheMaps(out string file);
        string[] stored = Maps(file);
        Harness.Start("Editor", assets: assets);
        Harness.Wait(0.5f);
        Run("send Editor EditorMain.AddMap");
        NewMapWithOneEquation(false);
        Run("set Canvas/NameIF wx05", "set Canvas/LevelIF 2", "send Editor EditorMain.SaveEditorData");
        string[] maps = Maps(file);
        Assert.Equal(stored.Append(maps.Last()), maps);
        Assert.StartsWith("wx05,1,1,2@", maps.Last());
        Run("set Canvas/NameIF wx06", "send Editor EditorMain.SaveEditorData");
        maps = Maps(file);
        Assert.Equal(stored.Append(maps.Last()), maps);
        Assert.StartsWith("wx06,1,1,2@", maps.Last());
        Assert.DoesNotContain("Exception", Harness.Log.ToString());

        Harness.Start("Main", assets: assets);
        Harness.Wait(0.1f);
        Assert.Equal(maps.Length, ((Dictionary<string, string>)Harness.Field(Harness.Script<Main>(), "fileData")).Count);
    }

    // The last map deleted leaves the store empty; the editor opens on it, and its next map is read by the game.
    [Fact]
    public void DeletingTheLastMapLeavesAnEmptyStoreThatTheEditorOpens()
    {
        string assets = CopyOfTheMaps(out string file);
        File.WriteAllText(file, Maps(file)[0]);
        Harness.Start("Editor", assets: assets);
        Harness.Wait(0.5f);
        Run("send Editor EditorMain.DeleteMap");
        Assert.Equal("Data is EMPTY", File.ReadAllText(file));
        Assert.DoesNotContain("Exception", Harness.Log.ToString());

        Harness.Start("Editor", assets: assets);
        Harness.Wait(0.5f);
        Assert.DoesNotContain("Exception", Harness.Log.ToString());
        NewMapWithOneEquation(false);
        Run("set Canvas/NameIF wx05", "set Canvas/LevelIF 2", "send Editor EditorMain.SaveEditorData");
        Assert.StartsWith("wx05,1,1,2@", Maps(file).Single());
        Harness.Start("Main", assets: assets);
        Harness.Wait(0.1f);
        Assert.Single((Dictionary<string, string>)Harness.Field(Harness.Script<Main>(), "fileData"));
    }

    [Fact]
    public void APlacementMustStayOnTheGrid()
    {
        NewMapWithOneEquation();
        Assert.True(Fits(0, 4, Dir.Up, 4));   // rows 4..12, the top row
        Assert.False(Fits(0, 5, Dir.Up, 4));  // rows 5..13
        Assert.False(Fits(8, 0, Dir.Right, 2));
        Assert.False(Fits(1, 0, Dir.Left, 2));
        Assert.False(Fits(0, 3, Dir.Down, 2));
    }

    [Fact]
    public void ACrossingAtAnElementLinksToIt()
    {
        NewMapWithOneEquation();
        GameObject first = Pool()[0];
        foreach (var (x, y, d, length, index, link) in new[] { (4, 3, Dir.Up, 2, 0, 0), (8, 1, Dir.Up, 3, 2, 1), (6, 7, Dir.Down, 2, 1, 0) })
        {
            Assert.True(Fits(x, y, d, length, out GameObject root, out int i, out int l));
            Assert.Same(first, root);
            Assert.Equal((index, link), (i, l));
        }
    }

    [Fact]
    public void ACrossingAnywhereElseIsRefused()
    {
        NewMapWithOneEquation();
        Assert.False(Fits(4, 4, Dir.Up, 2));  // the element at an odd step, a link cell
        Assert.False(Fits(5, 3, Dir.Up, 2));  // a gap cell between two elements at an even step
        Assert.False(Fits(4, 5, Dir.Up, 2));  // starting on the element
        Run("tap 2:9", "set Canvas/panel/LengthDD 3", "set Canvas/panel/DirectionDD Right", "send Editor EditorMain.OK");
        Assert.True(Fits(4, 7, Dir.Up, 2));
        Assert.False(Fits(4, 3, Dir.Up, 3));  // a second crossing, at 4:9
    }
}
