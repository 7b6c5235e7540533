/*
 * Drives the game through the harness by passing command lines to Example.Program.Execute, waiting
 * out animations, and then checking scene objects, the camera's height, the harness log and the
 * files in the save folder. Harness.Start returns that save folder. Relaunching with data: reuses
 * the same folder, so values a test saves in one launch can be checked in the next. ToLevelOne is
 * shared setup that reaches endless level 1 through the tutorial. The other tests start from a
 * bare launch.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 8: the settings pages, from endless play on the Main scene, as the player runs them.
public class SettingsTests
{
    /// <summary>
    /// The lines run one after another with no wait between them, so a chain such as the restart
    /// sequence happens within a single step.
    /// </summary>
    static void Run(params string[] lines) { foreach (string l in lines) Example.Program.Execute(l); }
    /// <summary>
    /// The content is trimmed so the trailing newline of a save file does not break string equality
    /// in the asserts.
    /// </summary>
    static string File(string data, string name) { return System.IO.File.ReadAllText(Path.Combine(data, name)).Trim(); }
    /// <summary>
    /// The alpha is what tells the chosen language button (0.31) from the others (0.13).
    /// </summary>
    static float Alpha(string path) { return Harness.Find(path).GetComponent<Image>().color.a; }
    static Text Title { get { return Harness.Find("Canvas/SettingScene/Setting/Title").GetComponent<Text>(); } }

    /// <summary>A first launch played through the tutorial (its marked swaps undone, last first) to endless level 1.</summary>
    static string ToLevelOne()
    {
        // With no data argument the launch gets a fresh save folder, and its path is returned for
        // later file checks and relaunches.
        string data = Harness.Start();
        Harness.Wait(5);
        Run("click 375 667");
        Harness.Wait(3);
        var marked = Harness.Script<GameUI>().newbieGO;
        // newbieGO is read as consecutive pairs, starting at the last pair and stepping back two
        // at a time; with 6 entries, i takes 4, 2, 0, tapping 4 then 5, 2 then 3, and 0 then 1.
        for (int i = marked.Count - 2; i >= 0; i -= 2)
        {
            Harness.Tap(marked[i]);
            Harness.Tap(marked[i + 1], 2);
        }
        Run("send Script GameUI.NextLevel");
        Harness.Wait(7);
        // The level counter reads 1 only once NextLevel has moved past the tutorial board.
        Assert.Equal(1, GameData.instance().pd.level);
        return data;
    }

    [Fact]
    public void SettingsPageTheStoreTheOfflineDialogTheBackKeyAndRestart()
    {
        string data = ToLevelOne();
        GameUI ui = Harness.Script<GameUI>();
        ShopListener shop = GameObject.Find("ShopListener").GetComponent<ShopListener>();
        Run("send Script GameUI.ShowSetting");
        Harness.Wait(1.5f);
        // The settings screen leaves the camera at y -12.3; later this value, 0 and 12.2 tell
        // which screen the back key has reached.
        Assert.Equal(-12.3f, Camera.main.transform.position.y, 2);

        // swipes page between the three pages, never past either end; the footer dot follows
        Transform pages = Harness.Find("Canvas/SettingScene").transform;
        // Each pair is a swipe and the page expected after it. The first entry checks the starting
        // page, and the repeated left at page 2 and right at page 0 check that the ends hold; page
        // 2 means x -1300.
        foreach (var (swipe, page) in new[] { ("", 1), ("left", 2), ("left", 2), ("right", 1), ("right", 0), ("right", 0) })
        {
            if (swipe != "") Run("swipe " + swipe);
            Harness.Wait(1.2f);
            Assert.Equal(-650f * page, pages.localPosition.x, 0);
            // Exactly one footer image, the one for the current page, may use the page_dot sprite.
            for (int i = 0; i < 3; i++)
                Assert.Equal(i == page ? "page_dot" : "page_circle", Harness.Find("Canvas/footerbox/Footer" + i).GetComponent<Image>().sprite.name);
        }

        // remove ads and restore: the loading indicator shows, the store answers unpaid, ads stay on
        Run("send Script GameUI.ShowRemoveAdsDialog");
        Harness.Wait(1);
        Assert.True(ui.RemoveAdsDialog.activeSelf);
        // Both store calls must show the indicator at once and hide it 1.5 s later. They must also
        // leave AD at 1, both in memory and in field 2 of the '^'-split save.
        foreach (string call in new[] { "RemoveAds", "RestoreTransaction" })
        {
            Run("send Script GameUI." + call);
            Assert.True(shop.Loading.activeSelf);
            Harness.Wait(1.5f);
            Assert.False(shop.Loading.activeSelf);
            Assert.Equal(1, GameData.instance().pd.AD);
            Assert.Equal("1", File(data, "PlayerData.txt").Split('^')[2]);
        }
        // RemoveAds is checked to have asked the store for the first product in itemsID.
        Assert.Contains("BuyProduct(\"" + GameObject.Find("ShopListener").GetComponent<ShopListener>().itemsID[0] + "\")", Harness.Log.ToString());
        Assert.Contains("RestoreTransaction()", Harness.Log.ToString());
        Run("send Script GameUI.CloseRemoveAdsDialog");
        Harness.Wait(1.5f);
        Assert.False(ui.RemoveAdsDialog.activeSelf);

        // offline, both open the no-connection dialog instead of asking the store
        Run("net off");
        // The log length before going offline marks where new entries begin, so the later check
        // looks only at output from the offline calls.
        int asked = Harness.Log.ToString().Length;
        foreach (string call in new[] { "RemoveAds", "RestoreTransaction" })
        {
            Run("send Script GameUI." + call);
            Harness.Wait(1.2f);
            Assert.True(ui.PCTI_Dialog.activeSelf);
            Assert.False(shop.Loading.activeSelf);
            Run("send Script GameUI.HidePCTI");
            Harness.Wait(1.5f);
            Assert.False(ui.PCTI_Dialog.activeSelf);
        }
        Assert.DoesNotContain("[platform]", Harness.Log.ToString().Substring(asked));
        Run("net on");

        // the back key: the restart sheet, then the settings, then play to the menu, then toast and quit
        Run("send Script GameUI.ShowRestartSheet");
        Harness.Wait(1);
        // Each escape steps back one level. The restart sheet closes first and leaves the settings
        // camera in place, then the game comes back at y 0, then the menu at y 12.2 with no play
        // mode.
        Run("key escape");
        Harness.Wait(1);
        Assert.False(ui.RestartSheet.activeSelf);
        Assert.Equal(-12.3f, Camera.main.transform.position.y, 2);
        Run("key escape");
        Harness.Wait(1.2f);
        Assert.Equal(0f, Camera.main.transform.position.y, 2);
        Run("key escape");
        Harness.Wait(1.5f);
        Assert.Equal(12.2f, Camera.main.transform.position.y, 2);
        Assert.Equal(Main.PlayMode.None, Harness.Script<Main>().mode);
        // At the menu the first escape only shows the toast, and a second escape 0.3 s later,
        // while the toast is still up, requests the quit.
        Run("key escape");
        Assert.True(ui.toast.activeSelf);
        Assert.False(Engine.QuitRequested);
        Harness.Wait(0.3f);
        Run("key escape");
        Assert.True(Engine.QuitRequested);

        // a new launch resumes level 1; restart from the settings goes through the splash to the tutorial
        Harness.Start(data: data);
        Harness.Wait(3);
        Run("send Canvas/HellowWorld HelloWorld.GoToEndlessMode");
        Harness.Wait(1.5f);
        // Straight after the restart, the splash scene (index 0) is loaded and field 1 of the save
        // already holds 0. About two seconds later scene 2 shows the tutorial at level 1.
        Run("send Script GameUI.ShowSetting", "send Script GameUI.ShowRestartSheet", "send Script Main.RestartData", "wait 0.1");
        Assert.Equal(0, Engine.SceneIndex);
        Assert.Equal("0", File(data, "PlayerData.txt").Split('^')[1]);
        Harness.Wait(2.1f);
        Assert.Equal(2, Engine.SceneIndex);
        Assert.True(Harness.Find("Canvas/Newbie").activeSelf);
        Assert.Equal("1", Harness.Script<GameUI>().LevelNumber.text);
    }

    [Fact]
    public void AChosenLanguageTranslatesTheTextsAndIsKeptByTheNextLaunch()
    {
        string data = Harness.Start();
        Harness.Wait(1);
        // FileData.txt holds the language index and then the sound flag, so choosing language 1
        // writes "1,0".
        Run("send Script GameUI.ChoooseLanguage 1");
        Harness.Wait(0.5f);
        Assert.Equal("Settings", Title.text);
        Assert.Equal("1,0", File(data, "FileData.txt"));
        Run("send Script GameUI.ChoooseLanguage 0");
        Harness.Wait(0.5f);
        Assert.Equal("设置", Title.text);
        Assert.Equal("关卡", Harness.Find("Canvas/PlayScene/LevelUI/LvText").GetComponent<Text>().text);
        Assert.Equal(0.31f, Alpha("Canvas/SettingScene/Setting3/LanBtn_0"), 2);
        Assert.Equal(0.13f, Alpha("Canvas/SettingScene/Setting3/LanBtn_1"), 2);
        Assert.Equal("0,0", File(data, "FileData.txt"));

        Harness.Start(data: data);
        Harness.Wait(1);
        Assert.Equal("设置", Title.text);
        Assert.Equal(0.31f, Alpha("Canvas/SettingScene/Setting3/LanBtn_0"), 2);
        // At launch the rating prompt is posted in the saved language; the check matches the
        // opening text of that Post.
        Assert.Contains("Post(\"给游戏评分$现在评分$", Harness.Log.ToString());
    }

    [Fact]
    public void AFirstLaunchTakesTheDevicesLanguageAndSavesIt()
    {
        // The device culture is swapped to fr-FR for the first launch and restored in finally, so
        // the process culture other tests see is unchanged. Language index 5 is taken from it and
        // saved.
        System.Globalization.CultureInfo machine = System.Globalization.CultureInfo.CurrentUICulture;
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
        try
        {
            string data = Harness.Start();
            Harness.Wait(1);
            Assert.Equal("Réglages", Title.text);
            Assert.Contains("Post(\"Notez le jeu$", Harness.Log.ToString());
            Assert.Equal("5,0", File(data, "FileData.txt"));
        }
        finally { System.Globalization.CultureInfo.CurrentUICulture = machine; }
    }

    [Fact]
    public void SoundOffMutesEveryAudioSourceAndIsKeptByTheNextLaunch()
    {
        string data = Harness.Start();
        Harness.Wait(1);
        Run("send Script GameUI.MusicONOFF");
        // Each pass checks all seven tagged sources, the button sprite and the saved sound flag.
        // The relaunch happens only at the end of the first pass, so the second pass checks what
        // the next launch reads back.
        for (int launch = 0; launch < 2; launch++)
        {
            GameObject[] audio = GameObject.FindGameObjectsWithTag("Audio");
            Assert.Equal(7, audio.Length);
            Assert.All(audio, a => Assert.True(a.GetComponent<AudioSource>().mute));
            Assert.Equal("sound_off", Harness.Find("Canvas/SettingScene/Setting/SoundButton").GetComponent<Image>().sprite.name);
            Assert.EndsWith(",1", File(data, "FileData.txt"));
            if (launch == 0) { Harness.Start(data: data); Harness.Wait(1); }
        }
        // Toggling again unmutes every source and writes the flag back to 0.
        Run("send Script GameUI.MusicONOFF");
        Assert.All(GameObject.FindGameObjectsWithTag("Audio"), a => Assert.False(a.GetComponent<AudioSource>().mute));
        Assert.Equal("sound_on", Harness.Find("Canvas/SettingScene/Setting/SoundButton").GetComponent<Image>().sprite.name);
        Assert.EndsWith(",0", File(data, "FileData.txt"));
    }
}
