// Hints, the shop, ads and the store's answer (issue 5); skins and sharing (issue 7): each run as the player runs them, on a resumed save.
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

public class ShopSkinShareTests
{
    // Boards of three two-tile chains, totals 11, 6, 4 (tile keys parent+index: 00=9 01=2 10=1 11=5 20=3 21=1), as
    // PlayerData.txt holds them: shuffled as level 2 leaves them, and one swap (chain 1 slot 1 with chain 2 slot 1) from solved.
    const string Shuffled = "default,3,0,0@0,11,2/3,2,0,1,1,0/1/null,0,0,0,0#3,5,2$1,6,2/1,2,1,2,0,1/1/null,0,0,0,0#5,4,2$2,4,2/9,0,0,5,1,1/1/null,0,0,0,0#7,4,2";
    const string OneSwap = "default,3,0,0@0,11,2/9,0,0,2,0,1/1/null,0,0,0,0#3,5,2$1,6,2/1,1,0,1,2,1/1/null,0,0,0,0#5,4,2$2,4,2/3,2,0,5,1,1/1/null,0,0,0,0#7,4,2";

    /// <summary>
    /// These properties look the objects up on every use, so they find the current launch's objects
    /// after Resume starts a new one.
    /// </summary>
    static GameUI UI { get { return Harness.Script<GameUI>(); } }
    static PlayerData Pd { get { return GameData.instance().pd; } }
    static string Log { get { return Harness.Log.ToString(); } }
    static void Run(string line) { Example.Program.Execute(line); }
    static GameObject Tile(int chain, int slot) { return GameObject.Find("EqualVisual" + chain + "/ElementSp" + slot); }
    /// <summary>
    /// Only the first line is split. From the asserts below, field 0 holds the hints, 4 the hint
    /// keys, 6 the skin and 7 the skin lock flags.
    /// </summary>
    static string[] Saved(string data) { return File.ReadAllLines(Path.Combine(data, "PlayerData.txt"))[0].Split('^'); }
    /// <summary>
    /// Counts non-overlapping occurrences from the length the removal takes away. A log holding
    /// "ShowAd()" twice loses 16 characters, and 16 / 8 gives 2.
    /// </summary>
    static int Count(string part) { return (Log.Length - Log.Replace(part, "").Length) / part.Length; }

    // A save (English chosen) resumed from the menu's Endless button (or left at the menu).
    static string Resume(int tips, int level, string board, int ad = 1, bool play = true)
    {
        // A new GUID-named temp folder per call keeps every resumed save apart from the others.
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        // Writes hints, level, AD and board, an empty field 4, then the fixed "1", skin 0 and lock
        // flags 0,1,1,1, so only the first skin starts unlocked.
        File.WriteAllText(Path.Combine(data, "PlayerData.txt"), tips + "^" + level + "^" + ad + "^" + board + "^^1^0^0,1,1,1\n");
        // This selects English with sound on.
        File.WriteAllText(Path.Combine(data, "FileData.txt"), "1,0\n");
        Harness.Start(data: data, seed: 1);
        Harness.Wait(3);
        // With play false the save stays loaded at the menu.
        if (!play) return data;
        Run("send Canvas/HellowWorld HelloWorld.GoToEndlessMode");
        Harness.Wait(2);
        return data;
    }

    [Fact]
    public void AHintFliesToTheLevelTwoTileSwapsItHomeAndLocksIt()
    {
        string data = EndlessTests.StartPastTheTutorial(2);
        EndlessTests.Solve();
        EndlessTests.NextLevel();
        EquationManager em = Harness.Script<Main>().EM;
        // The hint is expected to go to the first level-2 rule key that is still in hidePool.
        string picked = em.level2Pool.Find(k => em.hidePool.Contains(k));
        Run("send Script GameUI.ShowTips");
        Harness.Wait(0.3f);
        Assert.NotNull(GameObject.Find("FLY_Ins").GetComponent<Fly>());
        Harness.Wait(5);
        Assert.Null(GameObject.Find("FLY_Ins"));
        Assert.Equal(3, Pd.tips);
        Assert.Equal("3", Harness.Find("Canvas/PlayScene/TipBtn/Text").GetComponent<UnityEngine.UI.Text>().text);
        // The level-2 rule's tile is home and marked, and no longer answers taps.
        Assert.Equal(new System.Collections.Generic.List<string> { picked }, em.tipsPool);
        // A key's first character is the chain and the rest is the slot, so "21" finds Tile(2, 1).
        GameObject tile = Tile(int.Parse(picked.Substring(0, 1)), int.Parse(picked.Substring(1)));
        EqualElementsData home = tile.transform.parent.GetComponent<EqualVisual>().GetData().GetElementsDataByIndex(int.Parse(picked.Substring(1)));
        // The tile counts as home when its parent chain's data, read at the key's slot, carries
        // that same parent and index.
        Assert.Equal(picked, home.ParentID + "" + home.Index);
        Assert.True(tile.transform.FindChild("MessupTip").gameObject.activeSelf);
        Harness.Tap(tile);
        // No StatusCircle appears, so a tap on a locked tile does not select it.
        Assert.False(tile.transform.FindChild("StatusCircle").gameObject.activeSelf);
        Run("quit");
        Assert.Equal("3", Saved(data)[0]);
        // After quitting, the save keeps both the lower hint count and the key of the locked tile.
        Assert.Equal(picked, Saved(data)[4]);
    }

    // Chain 0's tile 00 lies in chain 2's first slot; the board is moved so that its hint mark sits at the world's origin.
    [Fact]
    public void AHintToATileAtTheOriginLandsAndTheBoardAnswersAgain()
    {
        Resume(4, 3, Shuffled);
        EquationManager em = Harness.Script<Main>().EM;
        // Leaving only "00" in hidePool makes that tile the hint's only choice.
        em.hidePool.RemoveAll(k => k != "00");
        Vector3 tip = Tile(2, 0).transform.FindChild("MessupTip").position;
        // Only x and y are shifted, so the mark's position ends at the origin in the plane and z
        // is untouched.
        GameObject.Find("EV_Stage").transform.position -= new Vector3(tip.x, tip.y, 0);
        Run("send Script GameUI.ShowTips");
        Harness.Wait(5);
        Assert.Null(GameObject.Find("FLY_Ins"));
        Assert.Equal(new System.Collections.Generic.List<string> { "00" }, em.tipsPool);
        Assert.True(Tile(0, 0).transform.FindChild("MessupTip").gameObject.activeSelf);
        Harness.Tap(Tile(1, 0));
        // A selection circle showing on another tile proves taps are handled again once the flight
        // has ended.
        Assert.True(Tile(1, 0).transform.FindChild("StatusCircle").gameObject.activeSelf);
    }

    [Fact]
    public void NoHintsLeftOpensTheShopAndItsAdAddsThree()
    {
        Resume(0, 2, Shuffled);
        Run("send Script GameUI.ShowTips");
        Harness.Wait(1.5f);
        Assert.True(UI.ShopScene.activeSelf);
        Assert.True(UI.WatchBtn.gameObject.activeSelf);
        Run("send Script GameUI.WatchAD");
        Harness.Wait(1);
        Assert.Contains("ShowAd()", Log);
        // The shop's ad raises the hint count from 0 to 3.
        Assert.Equal(3, Pd.tips);
        Assert.True(UI.GetHint15Btn.gameObject.activeSelf);
        Run("send Script GameUI.CloseShop");
        Harness.Wait(1.5f);
        Assert.False(UI.ShopScene.activeSelf);
        Assert.True(Harness.Script<Main>().isGameStart);
    }

    [Fact]
    public void TheStoresUnpaidAnswerGrantsNothingAndClosesTheLoadingIndicator()
    {
        string data = Resume(0, 2, Shuffled);
        Run("send Script GameUI.ShowTips");
        Harness.Wait(1.5f);
        GameObject loading = Harness.Find("Canvas/Loading");
        Run("send ShopListener ShopListener.BuyProducts 1");
        Harness.Wait(0.5f);
        // Half a second after the purchase request the indicator is up. The store's empty
        // Transaction answer a second later closes it, grants no hints and leaves the saved count
        // at 0.
        Assert.True(loading.activeSelf);
        Harness.Wait(1);
        Assert.Contains("ShopListener.Transaction(\"\")", Log);
        Assert.False(loading.activeSelf);
        Assert.Equal(0, Pd.tips);
        Assert.False(UI.GetHint15Btn.gameObject.activeSelf);
        Assert.Equal("0", Saved(data)[0]);
    }

    // Shown level 5 (a multiple of the switch's rate 5): an interstitial a second after the next button;
    // shown level 8: the promotion, whose ad adds 5 hints.
    [Fact]
    public void SolvedLevelsAskForAnInterstitialAtTheRateAndThePromotionAtEight()
    {
        // Each pass resumes one swap from solved. The taps on chain 1 slot 1 and then chain 2 slot
        // 1 solve the board, after which the banner is logged at once and any interstitial only a
        // second later.
        foreach (int level in new[] { 4, 7 })
        {
            Resume(4, level, OneSwap);
            Harness.Tap(Tile(1, 1), 0.1f);
            Harness.Tap(Tile(2, 1), 1.2f);
            Assert.True(UI.NextBtn.gameObject.activeSelf);
            Assert.True(UI.GCBtn.gameObject.activeSelf);
            Assert.Contains("ShowBanner()", Log);
            Assert.DoesNotContain("ShowInterstitialAds()", Log);
            Harness.Wait(1);
            Assert.Equal(level == 4, Log.Contains("ShowInterstitialAds()"));
            Assert.Equal(level == 7, UI.PromotionDialog.activeSelf);
        }
        // The last resume had 4 hints at level 7, so the promotion's ad bringing the count to 9
        // shows a gain of 5.
        Run("send Script GameUI.PromotionWatchAD");
        Harness.Wait(1);
        Assert.Equal(9, Pd.tips);
        Run("send Script GameUI.HidePromotionDialog");
        Harness.Wait(1.5f);
        Assert.False(UI.PromotionDialog.activeSelf);
        // Unlimited hints (999) stay unlimited after the promotion's ad.
        Resume(999, 7, OneSwap);
        Harness.Tap(Tile(1, 1), 0.1f);
        Harness.Tap(Tile(2, 1), 2.2f);
        Run("send Script GameUI.PromotionWatchAD");
        Harness.Wait(1);
        Assert.Equal(999, Pd.tips);
    }

    // Ads removed (AD 0, as a five-board win or the purchase leaves it): a hint by ad still plays; shown level 5 brings
    // no banner and no interstitial, and a long pause away no unasked ad.
    [Fact]
    public void RemovedAdsLeaveOnlyTheAdsAskedForInReturnForAReward()
    {
        Resume(0, 4, OneSwap, ad: 0);
        Run("send Script GameUI.ShowTips");
        Harness.Wait(1.5f);
        Run("send Script GameUI.WatchAD");
        Harness.Wait(1);
        Assert.Equal(3, Pd.tips);
        Run("send Script GameUI.CloseShop");
        Harness.Wait(1.5f);
        Harness.Tap(Tile(1, 1), 0.1f);
        Harness.Tap(Tile(2, 1), 2.2f);
        Assert.True(UI.GCBtn.gameObject.activeSelf);
        // After a pause of 50 only the single ad asked for by the hint remains in the log.
        Run("pause 50");
        Harness.Wait(1);
        Assert.DoesNotContain("ShowBanner()", Log);
        Assert.DoesNotContain("ShowInterstitialAds()", Log);
        Assert.Equal(1, Count("ShowAd()"));
    }

    // Focus: a leave after a long play brings no ad (the launch's gain of focus is not a return); a return after more
    // than 45 s away brings one. The stored time is moved back in place of waiting.
    [Fact]
    public void AnAdFollowsALongAbsenceNotALongPlay()
    {
        Resume(4, 2, Shuffled);
        int now = (int)Harness.Script<Main>().GetTimeStamp(true);
        Run("focus on");
        // FirstFocus is set 100 s back before each focus change, which is more than 45 s. Losing
        // focus still brings no ad, while regaining it brings exactly one.
        PlayerPrefs.SetInt("FirstFocus", now - 100);
        Run("focus off");
        Assert.Equal(0, Count("ShowAd()"));
        PlayerPrefs.SetInt("FirstFocus", now - 100);
        Run("focus on");
        Assert.Equal(1, Count("ShowAd()"));
    }

    [Fact]
    public void TouchingALockedSkinPlaysTheAdAndAppliesAndSavesIt()
    {
        string data = Resume(4, 2, Shuffled);
        Run("send Script GameUI.ShowSkin");
        Harness.Wait(1.5f);
        // Only style 1 starts as the current skin, and the other three are locked.
        for (int i = 1; i <= 4; i++)
            Assert.Equal(i == 1 ? "skin_current" : "skin_lock", Harness.Find("Canvas/SkinPanel/scroll/SkinStyle_" + i + "/SkinStyle_status").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("hold Canvas/SkinPanel/scroll/SkinStyle_2");
        Harness.Wait(2);
        Assert.Equal(1, Count("ShowAd()"));
        Assert.False(UI.SkinPanel.activeSelf);
        Assert.True(GameObject.Find("EqualVisual0/ValueSp/BG/windmill") != null);
        // After the ad, field 6 holds skin 1 and the lock flags read 0,0,1,1, so the second skin
        // is now unlocked.
        Assert.Equal(new[] { "1", "0,0,1,1" }, new[] { Saved(data)[6], Saved(data)[7] });
        Run("send Script GameUI.ShowSkin");
        Harness.Wait(1.5f);
        // Holding an unlocked skin plays no further ad, still one in total, and switches back to
        // skin 0, taking the windmill off.
        Run("hold Canvas/SkinPanel/scroll/SkinStyle_1");
        Harness.Wait(2);
        Assert.Equal(1, Count("ShowAd()"));
        Assert.Equal(0, Pd.skinID);
        Assert.Null(GameObject.Find("EqualVisual0/ValueSp/BG/windmill"));
    }

    [Fact]
    public void TheSkinPanelOpenedFromTheMenuIsOnTheScreenAndTouchedThere()
    {
        Resume(4, 2, Shuffled, play: false);
        Run("send Script GameUI.ShowSkin");
        Harness.Wait(1.5f);
        // The panel's last style must lie within the screen's height. Holding it then sets skin 3,
        // since style numbers start at 1 and skin IDs at 0.
        Assert.InRange(Camera.main.WorldToScreenPoint(Harness.Find("Canvas/SkinPanel/scroll/SkinStyle_4").transform.position).y, 0, Screen.height);
        Run("hold Canvas/SkinPanel/scroll/SkinStyle_4");
        Harness.Wait(2);
        Assert.Equal(3, Pd.skinID);
    }

    [Fact]
    public void OfflineTheAdForALockedSkinFailsAndUnlocksNothing()
    {
        Resume(4, 2, Shuffled);
        Run("net off");
        Run("send Script GameUI.ShowSkin");
        Harness.Wait(1.5f);
        Run("hold Canvas/SkinPanel/scroll/SkinStyle_2");
        Run("hold Canvas/SkinPanel/scroll/SkinStyle_2");  // the finger still there a frame later
        Harness.Wait(2);
        Assert.Equal(1, Count("ShowAd()"));
        Assert.Contains("IncentivizeAdsFailedCallBack", Log);
        Assert.True(UI.SkinPanel.activeSelf);
        // Only one ad is asked for despite the two holds. After its failure the panel stays open,
        // skin 0 stays selected and the second skin's lock flag stays 1.
        Assert.Equal(new[] { 0, 1 }, new[] { Pd.skinID, Pd.skinlock[1] });
    }

    [Fact]
    public void TheMenusSkinButtonStaysPutOverReturnsToTheMenu()
    {
        Resume(4, 2, Shuffled, play: false);
        Transform button = Harness.Find("Canvas/HellowWorld/SkinBtn").transform;
        // The button's place is taken before three trips to endless play and back, and it must
        // match after each round trip.
        Vector3 first = button.localPosition;
        for (int i = 0; i < 3; i++)
        {
            Run("send Canvas/HellowWorld HelloWorld.GoToEndlessMode");
            Harness.Wait(2);
            Run("key escape");
            Harness.Wait(2);
        }
        Assert.Equal(new Vector3(0, -440, 0), first);
        Assert.Equal(first, button.localPosition);
    }

    [Fact]
    public void ShareWritesAScreenSizedPngAndOpensTheShareDialog()
    {
        string data = Resume(4, 2, Shuffled);
        Run("send Script GameUI.ShoottingScreen");
        Harness.Wait(2);
        string path = Path.Combine(data, "screenshot.png");
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
        // Width and height are big-endian integers at offsets 16 and 20, the first fields after
        // the first chunk's length and type.
        int w = Int(png, 16), h = Int(png, 20);
        Assert.Equal(new[] { Screen.width, Screen.height }, new[] { w, h });
        // The image data (the IDAT chunks, inflated) holds h rows of a filter byte and w RGB pixels.
        MemoryStream idat = new MemoryStream();
        // A chunk is a 4-byte length, a 4-byte type, the data and a 4-byte CRC, so the next chunk
        // starts 12 + length bytes later. The data of the IDAT chunks is concatenated in order.
        for (int at = 8; at < png.Length; at += 12 + Int(png, at))
            if (System.Text.Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT") idat.Write(png, at + 8, Int(png, at));
        idat.Position = 0;
        MemoryStream raw = new MemoryStream();
        new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
        // Each row is one filter byte plus three bytes per pixel, so a 4 by 2 image would inflate
        // to 2 * (1 + 12) = 26 bytes.
        Assert.Equal(h * (1 + w * 3), raw.Length);
        Assert.Contains("ShareApp(msg: \"I am playing", Log);
        Assert.Contains("path: \"" + Application.persistentDataPath + "/screenshot.png\"", Log);
        Assert.True(UI.ShareDiglog.activeSelf);
        // Sharing to Twitter is checked through the ShareTwitter call in the log.
        Run("send Script GameUI.ShareMsgToSocial Twitter");
        Assert.Contains("ShareTwitter(", Log);
        Run("send Script GameUI.HideShootting");
        Harness.Wait(1.5f);
        Assert.False(UI.ShareDiglog.activeSelf);
        Assert.True(Harness.Script<Main>().isGameStart);
    }

    /// <summary>
    /// Reads four bytes as a big-endian integer; the bytes 0, 0, 2, 238 give 2 * 256 + 238 = 750.
    /// </summary>
    static int Int(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
}
