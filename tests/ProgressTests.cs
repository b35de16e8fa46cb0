/*
 * Covers saved progress, coins, hints and payments. Tests set PlayerPrefs keys and static fields
 * directly, start the home or game scene, then drive GameManager, PurchaseManager and
 * WX_ZFB_PayManager calls or taps. They assert on PlayerPrefs, label text and log lines. Payment
 * results are fed straight to the pay manager's result handlers. Time limits are tested by writing
 * timestamps a set number of seconds in the past.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    const string UI = "Canvas_ui/Root/", Pay = UI + "WX_ZFB_payPanel(Clone)/", Help = UI + "helpPanel(Clone)/root/", Store = UI + "storePanel(Clone)/";
    const string Gold = UI + "uiPanel/mask/root/Button_Gold", AD = UI + "uiPanel/ADPanel(Clone)/root/";

    static GameManager Gm { get { return GameManager.GetInstance(); } }

    static void Game(int level) { GameManager.cur_level = level; Start("game"); }

    /// <summary>
    /// Seconds since 1970 in local time; the timestamps written below use it, so Now() - 1700 reads
    /// as 1700 seconds ago.
    /// </summary>
    static long Now() { return (long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds; }

    static bool Interactable(string path) { return Find(path).GetComponent<Button>().interactable; }

    // Level progress records
    [Fact]
    public void LevelProgressRecords()
    {
        Start("home");
        GameManager.cur_level = 2;
        // Passing level 2 unlocks level 3, marks level 2 as passed, makes 9 the current level and
        // loads the loading scene on the next frame.
        GameManager.passLevel(9);
        Assert.Equal(1, GameManager.GetLevelState(3));
        Assert.Equal(1, Gm.GetIsPassOver(2));
        Assert.Equal(9, Gm.GetCurLevel());
        Host.Step(0.1f);
        Assert.True(Logged("[scene] loading"));
        GameManager.cur_level = 1;
        Gm.SetIsPassOver();
        Assert.Equal(1, GameManager.GetLevelState(2));
        // curPassLevel ends as 2, the level of the last clear call and not the highest level,
        // which was 3.
        foreach (int level in new[] { 2, 1, 3, 2 }) { GameManager.cur_level = level; Gm.clear(); }
        Assert.Equal(2, PlayerPrefs.GetInt("curPassLevel"));
        Assert.False(GameManager.GetPassLevel(2));
        GameManager.SetPassLevel(2);
        Assert.True(GameManager.GetPassLevel(2));
        Assert.Equal(1, GameManager.GetLevel1Step());
        GameManager.SetLevel1Step(4);
        Assert.Equal(4, GameManager.GetLevel1Step());
        GameManager.SetStep(5, 2);
        Assert.Equal(5, GameManager.GetStep(2));
        // A step never set reads 1.
        Assert.Equal(1, GameManager.GetStep(1));
        GameManager.SetPJState();
        Assert.True(GameManager.GetPJState());
        Assert.False(GameManager.CanShowFirstTip());
        PlayerPrefs.SetInt("lookVedio", 1);
        // The first tip becomes available only once lookVedio is set.
        Assert.True(GameManager.CanShowFirstTip());
    }

    // Coins
    [Fact]
    public void CoinsStartAtThreeAndLabelsFollow()
    {
        Start("home");
        Assert.Equal(3, Gm.getGoldCount());
        Gm.setGoldCount(4);
        // setGoldCount adds to the total, 3 + 4 = 7; the home label shows the bare number.
        Assert.Equal("7", TextAt("Canvas_scene/homePanel/root/Gold/Text"));
        Gm.loadLevel(1);
        Host.Wait(1.5f);
        Assert.Equal("X7", TextAt(Gold + "/Text"));
        Gm.setGoldCount(2);
        // In the game the label has an X prefix, and 7 + 2 = 9.
        Assert.Equal("X9", TextAt(Gold + "/Text"));
    }

    // Hints from the help button
    [Fact]
    public void HelpButtonOpensBuysOrSendsToStore()
    {
        Game(2);
        // Level 2 with 3 coins cannot open a hint, so the store opens instead.
        Click(UI + "uiPanel/Button_help");
        Assert.NotNull(Find(UI + "storePanel(Clone)"));
        Assert.Null(Find(UI + "helpPanel(Clone)"));
        Gm.reqHelp11();
        Assert.True(Logged("[log] tree_tips2"));
        Assert.Equal("第2关游戏提示", TextAt(Pay + "boby"));
        Host.Step(0.1f);
        Click(Pay + "close");
        Gm.setGoldCount(2);
        Click(UI + "uiPanel/Button_help");
        // With 5 coins the hint opens and all 5 are spent, leaving X0.
        Assert.NotNull(Find(UI + "helpPanel(Clone)"));
        Assert.Equal("X0", TextAt(Gold + "/Text"));
        Assert.Equal("All levels", TextAt(Store + "allLevel/Text"));
        Click(Store + "allLevel");
        // The allLevel button opens the pay panel for the tips of every level.
        Assert.Equal("所有关卡全部提示", TextAt(Pay + "boby"));
        Click(Store + "close");
        Assert.Null(Find(UI + "storePanel(Clone)"));
        GameManager.cur_level = 1;
        Gm.buyHelp();
        // buyHelp at level 1 asks for the tree_alltips product.
        Assert.True(Logged("[log] tree_alltips"));
    }

    // Help pages
    [Fact]
    public void HelpPagesTurnWhenOwnedOrPaid()
    {
        Game(1);
        Click(UI + "uiPanel/Button_help");
        // Level 1 has 18 pages, and the first is free.
        Assert.Equal("1/18", TextAt(Help + "jdRoot/Text"));
        Assert.Equal("Level 1 hint 1", TextAt(Help + "infoText"));
        Click(Help + "next_btn");
        Assert.Equal("1/18", TextAt(Help + "jdRoot/Text"));
        // Without coins, next_btn opens the store and the page stays at 1.
        Assert.NotNull(Find(UI + "storePanel(Clone)"));
        Gm.setGoldCount(2);
        Click(Help + "next_btn");
        Assert.Equal("2/18", TextAt(Help + "jdRoot/Text"));
        Assert.Equal("Level 1 hint 2", TextAt(Help + "infoText"));
        // Paying 5 coins turns to page 2, whose sprite comes from help/level/page.
        Assert.Same(Resources.Load("help/1/2", typeof(Sprite)), Find(Help + "item1").GetComponent<Image>().sprite);
        Assert.Equal(0, Gm.getGoldCount());
        Click(Help + "return_btn");
        Host.Wait(0.5f);
        Gm.reqHelp();
        Host.Step(0.1f);
        // Reopening the help keeps the last page reached.
        Assert.Equal("2/18", TextAt(Help + "jdRoot/Text"));
        PlayerPrefs.SetInt("allTip", 1);
        foreach (int level in new[] { 2, 3 })
        {
            Click(Help + "return_btn");
            Host.Wait(0.5f);
            GameManager.cur_level = level;
            Gm.reqHelp();
            Host.Step(0.1f);
            // With allTip set, levels 2 and 3 open at page 1 of 22 and 20 pages.
            Assert.Equal("1/" + (level == 2 ? 22 : 20), TextAt(Help + "jdRoot/Text"));
        }
    }

    // China pay
    [Fact]
    public void ChinaPayPanelDeviceAndResults()
    {
        Game(1);
        PurchaseManager pm = PurchaseManager.GetInstance();
        WX_ZFB_PayManager wx = WX_ZFB_PayManager.GetInstance();
        pm.Buyproduct("tree_coins20");
        Host.Step(0.1f);
        Assert.Equal("金币20个", TextAt(Pay + "boby"));
        // The body and price come from the stored product tables; the 3 price reaches the device
        // call as 300.
        Assert.Equal("3 元", TextAt(Pay + "price"));
        Click(Pay + "WX");
        Assert.Contains(Host.Logs, l => l.StartsWith("[device]") && l.EndsWith("getPayWeiXin(tree_coins20, 300)"));
        wx.PayResult_WX("SUCCESS");
        // SUCCESS grants the 20 coins: 3 + 20 = 23.
        Assert.Equal(23, Gm.getGoldCount());
        wx.PayResult_WX("NOTPAY");
        Host.Step(0.1f);
        Assert.Equal("支付被取消", TextAt(UI + "messageBox(Clone)/message"));
        Click(UI + "messageBox(Clone)/close");
        wx.PayResult_WX("PAYERROR");
        Assert.Equal("支付失败", TextAt(UI + "messageBox(Clone)/message"));
        // NOTPAY and PAYERROR only show their messages and grant nothing.
        Assert.Equal(23, Gm.getGoldCount());
        pm.Buyproduct("tree_unlock2");
        Host.Step(0.1f);
        Click(Pay + "ZFB");
        Assert.Contains(Host.Logs, l => l.StartsWith("[device]") && l.EndsWith("Alipay(提前解锁第二关, tree_unlock2, 1)"));
        wx.PayResult_ZFB("tree_unlock2");
        // An Alipay result for tree_unlock2 unlocks level 2.
        Assert.Equal(1, GameManager.GetLevelState(2));
    }

    // Store pay overseas
    [Fact]
    public void OverseasStoreInitPriceAndRefusal()
    {
        UnityPurchasing.Prices["tree_ads"] = "$0.99";
        Game(1);
        GameObject go = new GameObject("PurchaseManager");
        // The component is added to an inactive object, so isChinaPay can be set before it
        // initializes on activation.
        go.SetActive(false);
        PurchaseManager pm = go.AddComponent<PurchaseManager>();
        pm.isChinaPay = false;
        pm.Buyproduct("tree_ads");
        // Before initialization, a purchase only shows the not-ready message.
        Assert.Equal("Store not ready", TextAt(UI + "messageBox(Clone)/message"));
        go.SetActive(true);
        Assert.True(PurchaseManager.initFinish);
        // Eight products are expected to be registered with the store.
        Assert.Equal(8, pm.controller.products.all.Length);
        Assert.Equal("$0.99", pm.GetPrice("tree_ads"));
        Gm.BuyProduct("tree_unlock2");
        Host.Step(0.1f);
        Assert.True(Logged("[store] purchase tree_unlock2"));
        Assert.Null(Find(UI + "waiting(Clone)"));
        // The request is only logged, with no waiting panel, and the unlock waits for a completed
        // purchase.
        Assert.Equal(0, GameManager.GetLevelState(2));
    }

    // Free coins panel
    [Fact]
    public void FreeCoinsPanelVideosReviewAndWeibo()
    {
        homePanel.isOpen = true;
        Game(1);
        Click(Gold);
        Assert.Equal("Watch Video", TextAt(AD + "Root/lookVedio/Text"));
        Click(AD + "Root/lookVedio");
        // A video grants 2 coins: 3 to 5.
        Assert.Equal(5, Gm.getGoldCount());
        Host.Wait(0.5f);
        Click(Gold);
        Click(AD + "Root/lookVedioByDownload");
        // The download video grants 4: 5 to 9.
        Assert.Equal(9, Gm.getGoldCount());
        Host.Wait(0.5f);
        PlayerPrefs.SetString("timeDownlod", (Now() - 1700).ToString());
        Click(Gold);
        // A download 1700 s ago is still inside the 30-minute wait, so the row is off; at 1900 s
        // it is back on.
        Assert.False(Interactable(AD + "Root/lookVedioByDownload"));
        Click(AD + "Root/gotoPJ");
        Assert.True(Logged("[url] http://studio.example"));
        // gotoPJ opens the rating URL and grants 5: 9 to 14.
        Assert.Equal(14, Gm.getGoldCount());
        Host.Wait(0.5f);
        PlayerPrefs.SetString("timeDownlod", (Now() - 1900).ToString());
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Click(Gold);
        Assert.True(Interactable(AD + "Root/lookVedioByDownload"));
        Assert.Equal("观看视频", TextAt(AD + "Root/lookVedio/Text"));
        // In Simplified Chinese, gotoPJ is hidden and gotoXL opens its URL without granting coins.
        Assert.False(Find(AD + "Root/gotoPJ").activeSelf);
        Click(AD + "Root/gotoXL");
        Assert.True(Logged("[url] http://weibo.com/examplestudio"));
        Assert.Equal(14, Gm.getGoldCount());
    }

    // Offline the panel says ads are not ready
    [Fact]
    public void FreeCoinsPanelOfflineSaysNotReady()
    {
        Application.systemLanguage = SystemLanguage.Japanese;
        Application.internetReachability = NetworkReachability.NotReachable;
        Game(1);
        PlayerPrefs.SetString("timeDownlod", (Now() - 100).ToString());
        Click(Gold);
        Assert.Equal("広告が準備されていません。もう一度お試しください", TextAt(AD + "netWorkIsBad"));
        Assert.Equal("ビデオを見る", TextAt(AD + "Root/lookVedio/Text"));
        Click(AD + "Root/lookVedio");
        // Offline, the video grants nothing and the panel shows the not-ready text.
        Assert.Equal(3, Gm.getGoldCount());
        // the ads come ready within the download row's 30-minute wait: the row stays off
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Wait(0.6f);
        Assert.True(Interactable(AD + "Root/lookVedio"));
        Assert.False(Interactable(AD + "Root/lookVedioByDownload"));
        homePanel.isOpen = true;
        Start("home");
        // Frames are stepped until a log line names the config host; after that, homePanel.isOpen
        // must be false again.
        for (int i = 0; i < 500 && !Host.Logs.Any(l => l.Contains("config.example")); i++) { Host.Step(0.1f); Thread.Sleep(10); }
        Assert.False(homePanel.isOpen);
    }

    [Fact]
    public void HintOwnershipComesBeforeCoins()
    {
        Game(2);
        Gm.setGoldCount(2);
        foreach (string key in new[] { "allTips2", "Tips1_2", "allTip" })
        {
            PlayerPrefs.SetInt(key, 1);
            Gm.reqHelp();
            PlayerPrefs.SetInt(key, 0);
        }
        Host.Step(0.1f);
        // Each of the three ownership keys lets reqHelp open without charging, so the coins stay
        // at 5.
        Assert.Equal(5, Gm.getGoldCount());
        PlayerPrefs.SetInt("allTip", 1);
        Click(Help + "next_btn");
        PlayerPrefs.SetInt("allTip", 0);
        PlayerPrefs.SetInt("Tips3_2", 1);
        Click(Help + "next_btn");
        PlayerPrefs.SetInt("allTips2", 1);
        Click(Help + "next_btn");
        // allTip, Tips3_2 and allTips2 each turn a page for free, from 1 to 4.
        Assert.Equal("4/22", TextAt(Help + "jdRoot/Text"));
        Assert.Equal(5, Gm.getGoldCount());
    }

    [Fact]
    public void EachPaidProductIsGranted()
    {
        Game(2);
        PurchaseManager.GetInstance();
        WX_ZFB_PayManager wx = WX_ZFB_PayManager.GetInstance();
        Assert.True(Advertisement.Banner.isShown);
        wx.PayResult_ZFB("tree_tips2");
        Host.Step(0.1f);
        // The tree_tips2 result also opens the help panel.
        Assert.NotNull(Find(UI + "helpPanel(Clone)"));
        foreach (string p in new[] { "tree_alltips", "tree_tips3", "tree_alltips_new", "tree_unlock3", "tree_ads" })
            wx.PayResult_ZFB(p);
        foreach (string key in new[] { "allTips1", "allTips2", "allTips3", "allTip", "levelUnlock3", "ads" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        // The tree_ads result sets ads and hides the banner.
        Assert.False(Advertisement.Banner.isShown);
    }

    [Fact]
    public void VideoCoinsStopAtTwentyFiveADayThenReset()
    {
        PlayerPrefs.SetInt("LookCount", 24);
        PlayerPrefs.SetString("timeC", Now().ToString());
        Game(1);
        Click(Gold);
        Click(AD + "Root/lookVedio");
        // The 25th video of the day still pays 2.
        Assert.Equal(5, Gm.getGoldCount());
        Host.Wait(0.5f);
        Click(Gold);
        Click(AD + "Root/lookVedio");
        Assert.Equal(5, Gm.getGoldCount());
        // The 26th is refused with this message.
        Assert.Equal("The number of times of watching video AD has been run out.", TextAt(AD + "info"));
        Host.Wait(0.5f);
        PlayerPrefs.SetString("timeC", (Now() - 8700).ToString());
        Click(Gold);
        Click(AD + "Root/lookVedio");
        // A timeC 8700 s old resets the count, so the video pays again: 5 + 2 = 7.
        Assert.Equal(7, Gm.getGoldCount());
    }
}
