/*
 * Checks the splash and loading scenes and a set of small behaviours one at a time: digit sprites
 * and their layout, a shadow that follows its object's rotation, a free fling, base conversion
 * with its short data tool, formatted localized text and key-value language data. Most tests start
 * the main scene through the harness to get real prefabs and components. They then call one
 * component directly and read back sprites, positions or texts. The base conversions and the
 * language data parsing run before any scene is started.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using Xunit;

// Jobs 13 and 14: the splash and loading scenes, and the rules the small behaviours rest on.
public class SceneTests
{
    [Fact]
    public void SplashOpensMainAfterTwoSecondsAndLoadingOpensItAtOnce()
    {
        // Splash is still scene 0 at 1.9 seconds. By 2.1 seconds it has moved to scene 2, which
        // holds the Script object.
        Harness.Start("Splash");
        Harness.Wait(1.9f);
        Assert.Equal(0, Engine.SceneIndex);
        Assert.NotNull(GameObject.Find("SplashLogo"));
        Harness.Wait(0.2f);
        Assert.Equal(2, Engine.SceneIndex);
        Assert.NotNull(GameObject.Find("Script"));
        Assert.Null(GameObject.Find("SplashLogo"));

        // Loading reaches scene 2 within a tenth of a second.
        Harness.Start("Loading");
        Harness.Wait(0.1f);
        Assert.Equal(2, Engine.SceneIndex);
    }

    [Fact]
    public void NumberLayoutShowsOneDigitBelowTenAndTwoFromTen()
    {
        Harness.Start();
        // The badge comes from a fresh copy of the equation prefab, so no board on the stage is
        // touched.
        GameObject badge = UnityEngine.Object.Instantiate(Harness.Script<Main>().EV_Ins).transform.FindChild("ValueSp").gameObject;
        NumberLayout n = badge.GetComponent<NumberLayout>();  // an equation's total
        // 9 uses the single-digit sprite num01[9]. 10 hides that sprite and shows two sprites from
        // num11, 1 then 0.
        n.SetNumber(9);
        Assert.Equal((true, false, false), (n.n01_Sp.gameObject.activeSelf, n.n02_Sp1.gameObject.activeSelf, n.n02_Sp2.gameObject.activeSelf));
        Assert.Same(n.num01[9], n.n01_Sp.sprite);
        n.SetNumber(10);
        Assert.Equal((false, true, true), (n.n01_Sp.gameObject.activeSelf, n.n02_Sp1.gameObject.activeSelf, n.n02_Sp2.gameObject.activeSelf));
        Assert.Same(n.num11[1], n.n02_Sp1.sprite);
        Assert.Same(n.num11[0], n.n02_Sp2.sprite);
    }

    [Fact]
    public void NumberToolCentresItsDigitsDropsTheSpareOnesAndItsPopFadesAway()
    {
        Harness.Start();
        Harness.Wait(0.1f);
        GameObject bar = GameObject.Find("Script").GetComponent<GameUI>().LevelBar;
        bar.SetActive(true);  // as the level transition shows it
        NumberTool tool = bar.transform.FindChild("level").GetComponent<NumberTool>();
        // 123 lays out three digits centred on zero. From (i - 1) * DIST, index0, index1 and
        // index2 sit at x = -DIST, 0 and DIST, holding sprites 1, 2 and 3.
        tool.setDynamicNumber(123);
        for (int i = 0; i < 3; i++)
        {
            Transform digit = tool.parent.FindChild("index" + i);
            Assert.Same(tool.spr[i + 1], digit.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal((i - 1) * tool.DIST, digit.localPosition.x, 4);
        }
        tool.setDynamicNumber(7);
        // After 7 the single digit sits at 0. The step comes before the check that index1 and
        // index2 are gone.
        Engine.Step();
        Assert.Same(tool.spr[7], tool.parent.FindChild("index0").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0f, tool.parent.FindChild("index0").localPosition.x, 4);
        Assert.True(tool.parent.FindChild("index1") == null && tool.parent.FindChild("index2") == null);

        NumberTool right = bar.transform.FindChild("next").GetComponent<NumberTool>();  // right-aligned: the units stay put
        right.setDynamicNumberOnRight(5);
        // Right-aligned, the units stay at index0 and 12 puts its tens at -DIST. Shrinking from
        // 345 to 67 keeps 7 at index0 and 6 at index1, and drops index2.
        right.setDynamicNumberOnRight(12);
        Assert.Equal(-right.DIST, right.parent.FindChild("index1").localPosition.x, 4);
        right.setDynamicNumberOnRight(345);
        right.setDynamicNumberOnRight(67);
        Engine.Step();
        Assert.Same(right.spr[7], right.parent.FindChild("index0").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(right.spr[6], right.parent.FindChild("index1").GetComponent<SpriteRenderer>().sprite);
        Assert.True(right.parent.FindChild("index2") == null);

        // The pop for 42 holds two children, sprites 4 then 2 from spr2, and is gone after 0.8
        // seconds.
        tool.PopNumber(42, new Vector2(1, 2));
        GameObject pop = GameObject.Find("number1");
        Assert.Equal(2, pop.transform.childCount);
        Assert.Same(tool.spr2[4], pop.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        Assert.Same(tool.spr2[2], pop.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite);
        Harness.Wait(0.8f);
        Assert.True(pop == null);
    }

    [Fact]
    public void ShadowTurnsOnceWithItsObject()
    {
        Harness.Start();
        GameObject finger = Harness.Find("NiebieFinger");
        finger.transform.rotation = Quaternion.Euler(0, 0, 30);
        // After the object turns to 30 degrees, one Refresh brings the shadow child to the same z
        // angle.
        finger.GetComponent<GameObjectShadow>().Refresh();
        Assert.Equal(30f, finger.transform.FindChild("shadow").eulerAngles.z, 3);
    }

    [Fact]
    public void FreeHorizontalFlingGlidesAlongXOnly()
    {
        Harness.Start();
        PageView pv = GameObject.Find("FingerGestures").GetComponent<PageView>();
        // The view is set to free scrolling rather than paging. A new object at the origin serves
        // as content, so its start position is known.
        pv.isPage = false;
        pv.Content = new GameObject("List");
        // An ended drag with a horizontal delta of 20 keeps the content gliding through the
        // following second, past x 100, while y stays 0.
        pv.SendMessage("OnDrag", new DragGesture(ContinuousGesturePhase.Ended, new Vector2(20, 0), new Vector2(20, 0)));
        Harness.Wait(1);
        Assert.Equal(0f, pv.Content.transform.localPosition.y, 4);
        Assert.True(pv.Content.transform.localPosition.x > 100);
    }

    [Fact]
    public void NumberConvertsBetweenBasesAndShortDataToolRoundTrips()
    {
        // The Number type is reached by reflection through ShortDataTool's assembly and is built
        // with an alphabet string.
        Type number = typeof(ShortDataTool).Assembly.GetType("Number");
        Func<string, long, string> to = (chars, n) => (string)number.GetMethod("ToString", new[] { typeof(long) }).Invoke(Activator.CreateInstance(number, chars), new object[] { n });
        Func<string, string, long> from = (chars, s) => (long)number.GetMethod("FromString").Invoke(Activator.CreateInstance(number, chars), new object[] { s });
        const string b62 = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        // 5 in base 2 is 101 (4 + 1), and 125 in base 62 is 21 (2 × 62 + 1). 0 gives an empty
        // string rather than "0".
        Assert.Equal("101", to("01", 5));
        Assert.Equal("21", to(b62, 125));
        Assert.Equal("", to(b62, 0));
        Assert.Equal(125, from(b62, "21"));
        Assert.Equal(5, from("01", "1-0_1"));  // characters outside the alphabet are skipped
        // A 60-bit value, fifteen hex F digits, survives the round trip.
        Assert.Equal(0xFFFFFFFFFFFFFFFL, from(b62, to(b62, 0xFFFFFFFFFFFFFFFL)));

        Harness.Start();
        // The tool's aaa command writes its results to the harness log, which is then split into
        // lines.
        Example.Program.Execute("send Script ShortDataTool.aaa");
        string[] lines = Harness.Log.ToString().Replace("\r", "").Split('\n');
        int at = Array.FindIndex(lines, l => l.StartsWith("7,4,0@"));
        Assert.True(at > 0);  // the decoded map follows its encoding, whole
        Assert.EndsWith("$6,11,2/2,5,0,-1,6,1/1/4,0,1,0,0#0,8,1", lines[at]);
        Assert.Equal("fffffffffffffff3131cdafde", lines[at + 3]);
    }

    [Fact]
    public void TextArgsFormatTheTranslationOrTheFallback()
    {
        Harness.Start();
        Harness.Wait(0.5f);
        GameObject label = Harness.Find("Canvas/SettingScene/Setting2/VolumeText");
        LeanLocalizedTextArgs args = label.GetComponent<LeanLocalizedTextArgs>();
        Example.Program.Execute("set Canvas/SettingScene/Setting2/Slider 35");
        Assert.Equal("Volume 35%", label.GetComponent<Text>().text);  // a first launch: the device's language (English here)
        // Language 5 formats the same argument with a space before the percent sign.
        Example.Program.Execute("send Script GameUI.ChoooseLanguage 5");
        Assert.Equal("Volume 35 %", label.GetComponent<Text>().text);
        // An index of -1 leaves Args at one entry. Index 2 grows it to three, fills the gap with
        // null and keeps 35 as the first argument.
        args.SetArg(60f, -1);
        Assert.Single(args.Args);
        args.SetArg("x", 2);
        Assert.Equal(new object[] { 35f, null, "x" }, args.Args);
        // The text still reads 35 %, so neither call changed what is shown.
        Assert.Equal("Volume 35 %", label.GetComponent<Text>().text);
    }

    [Fact]
    public void LanguageDataReadsKeyValueLines()
    {
        LanguageData data = new LanguageData();
        // The line without a colon is skipped, a value keeps any further colons, and an empty
        // value is allowed.
        data.parseData("Title:Hello\nno colon\nTime:12:30\nEmpty:");
        Assert.Equal(3, data.content.Count);
        Assert.Equal(("Hello", "12:30", ""), (data.content["Title"], data.content["Time"], data.content["Empty"]));
        // content keeps its keys across calls, so a later parse that repeats Title throws
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => data.parseData("Title:again"));
    }
}
