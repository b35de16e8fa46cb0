/*
 * Exercises the home, loading and standalone panels. Each test starts a scene or builds a panel
 * spec through the host, steps frames, and checks the hierarchy, the host's log of sounds, URLs,
 * device calls and scene loads, and the static text tables. Language and reachability are set on
 * Application before the code under test reads them. The update check is answered by a local HTTP
 * listener, and the test polls frames until the game's background request has landed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    const string H = "Canvas_scene/homePanel/";

    /// <summary>
    /// Returns the path of the parent's last child, where a newly spawned panel appears; the parent
    /// must have at least one child.
    /// </summary>
    static string LastChild(string parent)
    {
        Transform t = Find(parent).transform;
        return parent + "/" + t.GetChild(t.childCount - 1).name;
    }

    // Each home button opens its panel, URL or purchase, with the click sound.
    [Fact]
    public void HomeButtons()
    {
        Start("home");
        // Each pair holds a button under root and either the path the new panel must have or, when
        // it starts with '[', a log line.
        string[][] clicks =
        {
            new[] { "start_btn", H + "LevelPanel(Clone)" }, new[] { "voice_btn", H + "voicePanel(Clone)" },
            new[] { "about_btn", H + "aboutPanel(Clone)" }, new[] { "Store_btn", H + "shopPanel(Clone)" },
            new[] { "Gold/add", H + "shopPanel(Clone)" }, new[] { "sport_btn", H + "DSPanel(Clone)" },
            new[] { "reData_btn", H + "reData(Clone)" }, new[] { "reBuy_btn", "Canvas_ui/Root/storePanel(Clone)" },
            new[] { "MoreGame_btn", "[url] http://studio.example" }, new[] { "dianZan_btn", "[url] http://studio.example" },
            new[] { "wb_btn", "[url] http://weibo.com/examplestudio" },
            new[] { "feaceBook_btn", "[url] https://www.facebook.com/examplestudio/" },
            new[] { "removeAd_btn", "Canvas_ui/Root/WX_ZFB_payPanel(Clone)" },
        };
        foreach (string[] c in clicks)
        {
            int n = Host.Logs.Count;
            Click(H + "root/" + c[0]);
            // Only the logs written since this tap count, so an earlier button cannot satisfy a
            // later check.
            List<string> logs = Host.Logs.Skip(n).ToList();
            Assert.Contains("[sound] btnCommon", logs);
            if (c[1].StartsWith("[")) Assert.Contains(c[1], logs);
            else Assert.Equal(c[1], LastChild(c[1].Substring(0, c[1].LastIndexOf('/'))));
        }
        // removeAd_btn is expected to log the tree_ads product id.
        Assert.True(Logged("[log] tree_ads"));
    }

    // Locks from GetLevelState, a locked level is bought, an unlocked one loads.
    [Fact]
    public void LevelSelect()
    {
        Start("home");
        Click(H + "root/start_btn");
        const string L = H + "LevelPanel(Clone)/levels/";
        Assert.False(Find(L + "1/lock").activeSelf);
        Assert.True(Find(L + "2/lock").activeSelf);
        // Tapping a locked level starts the tree_unlock2 purchase instead of loading.
        Click(L + "2");
        Assert.True(Logged("[log] tree_unlock2"));
        Assert.NotNull(Find("Canvas_ui/Root/WX_ZFB_payPanel(Clone)"));
        Assert.False(Logged("[scene] loading"));
        WX_ZFB_PayManager.GetInstance().PayResult_ZFB("tree_unlock2");
        Assert.False(Find(L + "2/lock").activeSelf);
        // A paid result unlocks level 2 in the open panel, while level 3 stays locked.
        Assert.True(Find(L + "3/lock").activeSelf);
        Click(L + "2");
        // Tapping an unlocked level sets cur_level before loading, and the loading scene then
        // opens the game after about 1.5 s.
        Assert.Equal(2, GameManager.cur_level);
        Assert.Equal(2, GameManager.GetInstance().GetCurLevel());
        Assert.True(Logged("[scene] loading"));
        Host.Wait(1.5f);
        Assert.True(Logged("[scene] game"));
    }

    // The dots grow, then the game loads, or home when cur_level is 122.
    [Fact]
    public void LoadingScreen()
    {
        Start("loading");
        Host.Step(0.1f);
        string early = TextAt("Canvas_scene/loadingText");
        Host.Wait(0.5f);
        string late = TextAt("Canvas_scene/loadingText");
        // The label holds only dots, and more of them as time passes.
        Assert.Matches("^\\.+$", late);
        Assert.True(early.Length < late.Length, early + " / " + late);
        Host.Wait(0.6f);
        // By about 1.2 s the game loads, not home.
        Assert.True(Logged("[scene] game"));
        Assert.False(Logged("[scene] home"));
        // A cur_level of 122 sends the loading scene to home instead.
        GameManager.cur_level = 122;
        Application.LoadLevel("loading");
        Host.Wait(1.3f);
        Assert.True(Logged("[scene] home"));
    }

    /// <summary>
    /// Panel spec for Host.Build: one object per path, with the components after the colon; the
    /// indented lines bind PJPanel's fields to the text objects listed below.
    /// </summary>
    const string PJ = @"
PJPanel : PJPanel
  tex1 = @PJPanel/bg/t1
  tex2 = @PJPanel/bg/t2
  btnText1 = @PJPanel/bg/jujue/t
  btnText2 = @PJPanel/bg/goto/t
PJPanel/bg
PJPanel/bg/t1 : Text
PJPanel/bg/t2 : Text
PJPanel/bg/jujue : Button
PJPanel/bg/jujue/t : Text
PJPanel/bg/goto : Button
PJPanel/bg/goto/t : Text
PJPanel/bg/close : Button
";

    // The rating prompt's texts per language; refuse and close close it, rate opens the URL.
    [Fact]
    public void RatingPrompt()
    {
        var cases = new[]
        {
            (SystemLanguage.Japanese, "jujue", "断ります"),
            (SystemLanguage.German, "close", "abschlagen"),
            (SystemLanguage.Italian, "goto", "Refuse"),
        };
        foreach (var (lang, button, refuse) in cases)
        {
            Application.systemLanguage = lang;
            // The panel is built again each round, because every button destroys it.
            Host.Build(PJ);
            Host.Step(0.1f);
            Assert.Equal(refuse, TextAt("PJPanel/bg/jujue/t"));
            Click("PJPanel/bg/" + button);
            Assert.Null(Find("PJPanel"));
        }
        // Of the three buttons, only goto opens the rating URL, so the URL is logged exactly once.
        Assert.Single(Host.Logs, "[url] http://studio.example");
    }

    // The text tables by id for China, Japan and the US; testRead prints id 1.
    [Fact]
    public void TextTables()
    {
        Start("home");
        var cases = new[]
        {
            (SystemLanguage.ChineseTraditional, "读取测试", "门好像锁住了。", "你愿意帮助我吗？"),
            (SystemLanguage.Japanese, "読み込みテスト", "ドアに鍵がかかっているようだ。", "手伝ってくれる？"),
            (SystemLanguage.Korean, "Read test", "The door seems to be locked.", "Will you help me?"),
        };
        foreach (var (lang, other, home, biaobai) in cases)
        {
            Application.systemLanguage = lang;
            Assert.Equal(other, otherInfo.getInfo(1));
            Assert.Equal(home, homeTalk.getInfo(2));
            Assert.Equal(biaobai, biaobaiTalk.getInfo(1));
        }
        Application.systemLanguage = SystemLanguage.English;
        // testRead is expected to log otherInfo id 1 in the current language.
        Host.Build("t : testRead");
        Host.Step(0.1f);
        Assert.True(Logged("[log] Read test"));
    }

    // The tables answer "" and log which id or country is missing.
    [Fact]
    public void TextTablesMissingIdOrCountry()
    {
        Start("home");
        var tables = new (Dictionary<string, Dictionary<string, string>>, Func<int, string>, string)[]
        {
            (otherInfo.languageDic, otherInfo.getInfo, "USA"),
            (homeTalk.languageDic, homeTalk.getInfo, "美国"),
            (biaobaiTalk.languageDic, biaobaiTalk.getInfo, "美国"),
        };
        foreach (var (dire, get, country) in tables)
        {
            // Id 99 gets only one country, so the lookup reaches the missing-country branch; the
            // finally removes it so the shared static table is left as it was.
            dire["99"] = new Dictionary<string, string> { { "中国", "x" } };
            try
            {
                // The logs are cleared, so each table's messages are checked on their own.
                Host.Logs.Clear();
                Assert.Equal("", get(98));
                Assert.True(Logged("[log] 当前EXCEl里没有该游戏提示，请添加GameID--98"));
                // An existing id without the current country also gives an empty string, but logs
                // the country instead.
                Assert.Equal("", get(99));
                Assert.True(Logged("[log] 当前EXCEl里没有该国家提示，请添加Contury--" + country));
            }
            finally { dire.Remove("99"); }
        }
    }

    // Each localized string per language, English for any other.
    [Fact]
    public void LocalizedStrings()
    {
        Func<string>[] all =
        {
            langChange.GetPassLastLevelText, langChange.GetUnlockInAdvanceText, langChange.GetEachTipsText, langChange.PJToGetCoins,
            langChange.GetFreeGoldPJText, langChange.GetstoreDetil1, langChange.GetstoreDetil_curLevel, langChange.GetstoreDetil2,
        };
        string[] en =
        {
            "You have to get through the last level", "Unlock in advance", "Each tips can be unlocked with 5 gold coins",
            "Review game", "Give a good opinion", "20 gold coins", "Current level", "All levels",
        };
        // Italian falls back to English, while Japanese keeps the English text for PJToGetCoins.
        var cases = new Dictionary<SystemLanguage, string[]>
        {
            [SystemLanguage.English] = en,
            [SystemLanguage.Italian] = en,
            [SystemLanguage.ChineseSimplified] = new[]
            {
                "必须先打通上一关", "提前解锁", "五个金币可以解锁一页提示", "评论游戏", "给个好评", "20个金币", "当前关卡", "所有关卡",
            },
            [SystemLanguage.Japanese] = new[]
            {
                "私たちは、ハードルを乗り越える必要があります", "事前のロックを解除", "各ページのロックを解除するには5個の金貨が必要です",
                "Review game", "好評を与える", "20個の金貨", "現在のステージ", "すべてのステージ",
            },
        };
        foreach (var c in cases)
        {
            Application.systemLanguage = c.Key;
            Assert.Equal(c.Value, all.Select(f => f()).ToArray());
        }
    }

    static int NoNetPanels()
    {
        Transform root = Find("Canvas_ui/Root").transform;
        // Counts only the NoNetPanel clones directly under the UI root.
        return Enumerable.Range(0, root.childCount).Count(i => root.GetChild(i).name == "NoNetPanel(Clone)");
    }

    // Offline, NoNetPanel opens from 2 s on, checked every second, only one.
    [Fact]
    public void NoNetwork()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Start("home");
        Host.Wait(1.9f);
        // At about 2.0 s no panel is open yet; by about 2.3 s exactly one is.
        Assert.Equal(0, NoNetPanels());
        Host.Wait(0.3f);
        Assert.Equal(1, NoNetPanels());
        Host.Wait(3);
        Assert.Equal(1, NoNetPanels());
        GameObject.Destroy(GameManager.NoNetPanelOBJ);
        Host.Wait(1.1f);
        // While still offline, a destroyed panel comes back within the next one-second check.
        Assert.Equal(1, NoNetPanels());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        GameObject.Destroy(GameManager.NoNetPanelOBJ);
        Host.Wait(2);
        // Once reachable, a destroyed panel must stay gone.
        Assert.Equal(0, NoNetPanels());
    }

    // The update check fetches updataURL/GameID.txt; only a newer version opens upDataPanel.
    [Fact]
    public void UpdateCheck()
    {
        // Port 0 takes a free port, which is released at once so HttpListener can bind it.
        TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        string url = GameManager.updataURL, path = null;
        // Every request is answered with version 2 and a URL on separate lines, and its path is
        // recorded; errors after the listener stops are swallowed.
        Task.Run(() =>
        {
            while (http.IsListening)
                try
                {
                    HttpListenerContext c = http.GetContext();
                    path = c.Request.Url.AbsolutePath;
                    c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("2\nhttp://new"));
                    c.Response.Close();
                }
                catch (Exception) { }
        });
        try
        {
            // The original updataURL is restored in the finally, so other tests are unaffected.
            GameManager.updataURL = "http://127.0.0.1:" + port;
            Start("home");
            Assert.True(Logged("[device] com.unity3d.player.UnityPlayer.currentActivity.getVersion()"));
            WX_ZFB_PayManager pay = WX_ZFB_PayManager.GetInstance();
            const string panel = "Canvas_ui/Root/upDataPanel(Clone)";
            pay.onReqGetVersion("2");
            // The fetch runs off the test thread, so frames are stepped with short sleeps until
            // NewVersion is set, up to 500 tries.
            for (int i = 0; i < 500 && pay.NewVersion == 0; i++) { Host.Step(0.1f); Thread.Sleep(10); }
            Assert.Equal("/620.txt", path);
            Assert.Equal("http://new", pay.updataURL);
            // The local version 2 equals the server's, so no panel opens, although the new URL is
            // still stored.
            Assert.Null(Find(panel));
            pay.onReqGetVersion("1");
            // An older local version 1 makes the game open upDataPanel once the reply arrives.
            for (int i = 0; i < 500 && Find(panel) == null; i++) { Host.Step(0.1f); Thread.Sleep(10); }
            Host.Step(0.1f);
            Click(panel + "/ok");
            Assert.True(Logged("[url] http://new"));
            Assert.Null(Find(panel));
        }
        finally
        {
            GameManager.updataURL = url;
            http.Stop();
        }
    }
}
