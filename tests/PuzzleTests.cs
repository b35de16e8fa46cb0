/*
 * Exercises the game's puzzle locks, paper piece, level-end screens, achievements, dialogue
 * panels, waiting panel and timers. Each test builds scene objects from a text layout or opens a
 * panel, advances simulated time through Host, then checks active objects, shown text, logs and
 * saved state. Saved open state is read through SQLManager under the key each layout sets ("pic",
 * "seq"). Reopen is used to check what survives a disable and enable. Some tests change
 * Application.platform or reachability partway through, and the asserts after that depend on the
 * new setting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
    /// <summary>
    /// Cloned tip panel used by the level-end screens; TextAt reads its "text" child.
    /// </summary>
    const string Tip = "Canvas_ui/Root/tipPanel_new(Clone)";

    /// <summary>
    /// start1 sets the first button's starting picture, while start2 and start3 are fixed at 3 and
    /// 1, and a1 to a3 are the target pictures.
    /// </summary>
    static GameObject BuildPictureLock(int start1 = 1)
    {
        string t = "lock : Change_picture_op_s4_3\n  btnCount = 2\n  MAXImage = 3\n  start1 = " + start1 + "\n  start2 = 3\n  start3 = 1\n" +
                   "  a1 = 2\n  a2 = 1\n  a3 = 3\n  saveOpenInfoKey = pic\n  LevelInGame = 1\nlock/ani\n";
        // Adds lock/1 to lock/3, each with pictures 1 to 3, so with MAXImage = 3 a click past
        // picture 3 wraps to 1.
        for (int b = 1; b <= 3; b++)
            t += "lock/" + b + " : Image\n" + string.Concat(Enumerable.Range(1, 3).Select(p => "lock/" + b + "/" + p + " : Image\n"));
        GameObject go = Host.Build(t);
        // One short step lets startup show the starting pictures before any click.
        Host.Step(0.1f);
        return go;
    }

    /// <summary>
    /// The layout gives the answer 2,1,5, a close image, three dials seq/item/1 to 3, and number
    /// buttons seq/n/0 to 9.
    /// </summary>
    static click_by_one_by_game1 BuildSequenceLock()
    {
        GameObject go = Host.Build("seq : Image click_by_one_by_game1\n  Answerstr = 2,1,5\n  saveOpenInfoKey = seq\n  LevelInGame = 1\n" +
            "seq/close : Image\nseq/item\nseq/item/1\nseq/item/2\nseq/item/3\nseq/n\n" +
            string.Concat(Enumerable.Range(0, 10).Select(i => "seq/n/" + i + " : Button\n")));
        Host.Step(0.1f);
        return go.GetComponent<click_by_one_by_game1>();
    }

    /// <summary>
    /// Calls Click1 directly with each number button's object, in the given order.
    /// </summary>
    static void Press(click_by_one_by_game1 l, params int[] ns) { foreach (int n in ns) l.Click1(Find("seq/n/" + n)); }
    static float Dial(int i) { return Find("seq/item/" + i).transform.eulerAngles.z; }
    static bool Shows(int button, int picture) { return Find("lock/" + button + "/" + picture).activeSelf; }
    static bool Opened(string key) { return SQLManager.GetInstance().GetOPState(key, 1); }
    /// <summary>
    /// Turning the object off and on runs its disable and enable handling.
    /// </summary>
    static void Reopen(GameObject go) { go.SetActive(false); go.SetActive(true); }

    /// <summary>
    /// Saves three records and opens Event_g3_zhi1; only the third record's value varies, and the
    /// two paper-piece tests show it picks which picture shows and whether record (2,4,15) becomes
    /// 1.
    /// </summary>
    static Transform PaperPiece(int third)
    {
        Start("game");
        SQLManager s = SQLManager.GetInstance();
        s.SaveOverGuiZi(2, 2, 2, 1);
        s.SaveOverGuiZi(2, 4, 5, 1);
        s.SaveOverGuiZi(2, 3, 6, third);
        return gameSceneManager.instance.showPanel("Event_g3_zhi1").transform;
    }

    // Picture lock
    [Fact]
    public void PictureLockCyclesAndOpens()
    {
        GameObject go = BuildPictureLock();
        Click("lock/2");
        // Button 2 starts at picture 3, so a single click wraps it to 1.
        Assert.True(Shows(2, 1) && !Shows(2, 3));
        Assert.False(Opened("pic"));
        Click("lock/1");
        // Button 1 goes from 1 to 2, so buttons 1 and 2 now match a1 = 2 and a2 = 1, and the lock
        // opens even though button 3 still shows 1 against a3 = 3.
        Assert.True(Opened("pic"));
        Reopen(go);
        // The solved pictures are kept after a reopen.
        Assert.True(Shows(1, 2) && Shows(2, 1));
    }

    [Fact]
    public void PictureLockResetsUnsolvedAndKeepsTurningWhenAlreadySavedOpen()
    {
        // Marks "pic" open before building, so the lock starts as already solved.
        SQLManager.GetInstance().ChangeOPState("pic", 1, true);
        GameObject go = BuildPictureLock();
        Click("lock/1");
        Reopen(go);
        // Button 1 had been turned to 2, and the reopen puts it back to start1 = 1.
        Assert.True(Shows(1, 1) && !Shows(1, 2));
        Click("lock/2");
        Click("lock/1");
        Click("lock/1");
        // Clicks still turn the pictures, 1 to 2 to 3, although the lock is saved open.
        Assert.True(Shows(1, 3));
    }

    [Fact]
    public void PictureLockStartingWithoutPictureTurnsToTheFirst()
    {
        // With start1 = 0, button 1 shows no picture until the first click shows picture 1.
        BuildPictureLock(0);
        Assert.False(Shows(1, 1));
        Click("lock/1");
        Assert.True(Shows(1, 1));
    }

    // Sequence lock
    [Fact]
    public void SequenceLockOpensInOrderAndClosesSaved()
    {
        click_by_one_by_game1 l = BuildSequenceLock();
        Press(l, 2);
        // One press turns dial 1 to 330 degrees.
        Assert.Equal(330f, Dial(1));
        // Entering 2, 1, 6 breaks the order, so the lock stays shut.
        Press(l, 1, 6, 5, 3);
        Assert.False(Opened("seq"));
        Assert.Equal(30f, Dial(2));
        Reopen(l.gameObject);
        // The unsolved dials are reset to 0 by a reopen.
        Assert.Equal(0f, Dial(2));
        // The correct order 2, 1, 5 opens the lock.
        Press(l, 2, 1, 5);
        Assert.True(Opened("seq"));
        Click("seq/close");
        float scale = l.transform.localScale.x;
        // Closing shrinks the lock over time; after 0.3 s it is inactive and the saved open state
        // reads false.
        Assert.True(scale > 0 && scale < 1 && l.gameObject.activeSelf);
        Host.Wait(0.3f);
        Assert.False(l.gameObject.activeSelf);
        Assert.False(Opened("seq"));
    }

    [Fact]
    public void SolvedSequenceLockIgnoresPressesAndKeepsDials()
    {
        click_by_one_by_game1 l = BuildSequenceLock();
        // The trailing 3 is entered after the lock is already solved; after a reopen, dial 2 stays
        // at 0 and dial 3 at 30, and nothing is logged as an error.
        Press(l, 2, 1, 5, 3);
        Reopen(l.gameObject);
        Assert.Equal(0f, Dial(2));
        Assert.Equal(30f, Dial(3));
        Assert.DoesNotContain(Host.Logs, s => s.StartsWith("[error]"));
    }

    // Paper piece
    [Fact]
    public void PaperPieceShowsPictureTwoWhenRecordsSet()
    {
        Transform p = PaperPiece(1);
        Assert.True(p.Find("2").gameObject.activeSelf && !p.Find("1").gameObject.activeSelf);
        Assert.Equal(1, SQLManager.GetInstance().GetOverGuiZi(2, 4, 15));
    }

    [Fact]
    public void PaperPieceWithOneRecordAtZeroShowsPictureOne()
    {
        Transform p = PaperPiece(0);
        Assert.True(p.Find("1").gameObject.activeSelf && !p.Find("2").gameObject.activeSelf);
        Assert.Equal(0, SQLManager.GetInstance().GetOverGuiZi(2, 4, 15));
    }

    // Level-end screens
    [Theory]
    [InlineData("Over1Tip", "You finally got out of here.")]
    [InlineData("Over2Tip", "You found the way home.")]
    [InlineData("Over3Tip", "The rain stopped and the day came.")]
    [InlineData("Over4Tip", "The last door is open.")]
    public void LevelEndScreenTipsThenLeave(string script, string first)
    {
        Start("game");
        // The test expects over/1 to be an inactive Image that starts with alpha 0.
        Host.Build("over : " + script + "\n!over/1 : Image\n  color = 1,1,1,0\n");
        Host.Step(0.1f);
        // Four tips show in this order, 2 s each, while over/1 stays hidden; 1 s after the last
        // one over/1 is fully opaque, and clicking it logs a change to the home scene.
        foreach (string tip in new[] { first, "But the story is not over yet.", "More secrets are waiting for you.", "Thank you for playing!" })
        {
            Assert.False(Find("over/1").activeSelf);
            Assert.Equal(tip, TextAt(Tip + "/text"));
            Host.Wait(2);
        }
        Host.Wait(1);
        Assert.Equal(1f, Find("over/1").GetComponent<Image>().color.a);
        Click("over/1");
        Assert.True(Logged("[scene] home"));
    }

    // Level-end screens with one tip
    [Theory]
    [InlineData("Over1Tip_1", "Chapter one complete.", 3)]
    [InlineData("Over3Tip_1", "You seem to have fallen asleep...", 2)]
    public void LevelEndScreenSingleTip(string script, string text, float time)
    {
        Start("home");
        Host.Build("over : " + script);
        Host.Step(0.1f);
        Assert.Equal(text, TextAt(Tip + "/text"));
        // The tip stays up until just before the given time and is gone 0.1 s after it.
        Host.Wait(time - 0.2f);
        Assert.True(Find(Tip).activeSelf);
        Host.Wait(0.3f);
        Assert.Null(Find(Tip));
    }

    // Achievements
    [Fact]
    public void AchievementsFileFlagsAndPaperPieces()
    {
        Start("game");
        // A fresh achievements file holds seven lines of "0".
        Assert.Equal(Enumerable.Repeat("0", 7), File.ReadAllLines(Path.Combine(data, "MyData.txt")));
        WRText.instance.SetInfo(3);
        Assert.True(WRText.instance.GetInfo(3));
        Assert.False(WRText.instance.GetInfo(0));
        Click("Canvas_ui/Root/uiPanel/mask/root2/chenjiu");
        // Only slot 3 shows its "on" marker, matching the single flag set.
        for (int i = 0; i < 7; i++) Assert.Equal(i == 3, Find("Canvas_ui/Root/uiPanel/CJPanel(Clone)/" + i + "/on").activeSelf);
        Click("Canvas_ui/Root/uiPanel/CJPanel(Clone)/close");
        // Collecting these five pieces and opening g2_zhi3 in the bag sets flag 0, and flag 3
        // stays set.
        foreach (string n in new[] { "g2_zhi2", "g2_zhi3", "g2_zhi4", "g4_zhi2", "g5_zhi1" })
            gameSceneManager.instance.getItem(n);
        Click("Canvas_ui/Root/uiPanel/beibao");
        Click("Canvas_ui/Root/uiPanel/itemRoot/root/Viewport/root/g2_zhi3");
        Assert.True(WRText.instance.GetInfo(0));
        Assert.True(WRText.instance.GetInfo(3));
    }

    [Fact]
    public void AchievementSixOnlyWhenFlagsTwoToFiveAreSet()
    {
        Start("home");
        WRText w = WRText.instance;
        // Flag 6 turns on only once flags 2, 3, 4 and 5 are all set.
        foreach (int i in new[] { 2, 3, 4 }) w.SetInfo(i);
        Assert.False(w.GetInfo(6));
        w.SetInfo(5);
        Assert.True(w.GetInfo(6));
    }

    // Talk, choice, tips, messages
    [Fact]
    public void TalkChoiceTipsAndMessages()
    {
        Start("home");
        GameManager gm = GameManager.GetInstance();
        int talks = 0, chosen = -1;
        const string talk = "Canvas_scene/PanelRoot/talkPanel(Clone)", tip = "Canvas_ui/Root/tipPanel(Clone)";
        gm.showTalk(1, () => talks++);
        Host.Step(0.1f);
        Assert.Equal("Hello, is anyone there?", TextAt(talk + "/text"));
        Click(talk);
        Assert.Equal(1, talks);
        Assert.Null(Find(talk));
        // On WindowsPlayer, showTalk runs its callback at once and shows no panel.
        Application.platform = RuntimePlatform.WindowsPlayer;
        gm.showTalk(2, () => talks++);
        Assert.Equal(2, talks);
        Assert.Null(Find(talk));
        gm.showSele(1, i => chosen = i);
        Host.Step(0.1f);
        Assert.Equal("Will you help me?", TextAt("Canvas_scene/PanelRoot/selePanel(Clone)/text"));
        Click("Canvas_scene/PanelRoot/selePanel(Clone)/options/1");
        Assert.Equal(1, chosen);
        gm.showTip(6);
        Host.Step(0.1f);
        Assert.Equal("You found the way home.", TextAt(tip + "/text"));
        Click(tip);
        Assert.Null(Find(tip));
        // With a delay of 1, the callback runs after 1 s; talks reaches 3.
        gm.showTip(7, 1, () => talks++);
        Host.Wait(1);
        Assert.Equal(3, talks);
        // The sleep panel shows first, and tip 8 appears only after about 1 s.
        gm.showSelep(8, 1);
        Assert.NotNull(Find("Canvas_ui/Root/sleepPanel(Clone)"));
        Assert.Null(Find(tip));
        Host.Wait(1.1f);
        Assert.Equal("The rain stopped and the day came.", TextAt(tip + "/text"));
        gm.showMessage("A", "first");
        // The second message waits while the first box, titled "A", is shown.
        gm.showMessage("B", "second");
        Host.Step(0.1f);
        Assert.Equal("A", TextAt("Canvas_ui/Root/messageBox(Clone)/title"));
        Click("Canvas_ui/Root/messageBox(Clone)/close");
        Assert.Null(Find("Canvas_ui/Root/messageBox(Clone)"));
    }

    // Waiting panel
    [Fact]
    public void WaitingPanelPlacesClosesAndStays()
    {
        Start("home");
        GameManager gm = GameManager.GetInstance();
        const string home = "Canvas_scene/waiting(Clone)";
        // A duration of 2 closes the panel after 2 s, while 0 keeps it until closeWaiting; on
        // OSXEditor nothing is shown, and in the game scene it goes under Canvas_ui/Root.
        gm.showWaiting(2);
        Host.Wait(1.9f);
        Assert.NotNull(Find(home));
        Host.Wait(0.2f);
        Assert.Null(Find(home));
        gm.showWaiting(0);
        Host.Wait(5);
        Assert.NotNull(Find(home));
        gm.closeWaiting();
        Host.Step(0.1f);
        Assert.Null(Find(home));
        Application.platform = RuntimePlatform.OSXEditor;
        gm.showWaiting(0);
        Assert.Null(Find(home));
        Application.platform = RuntimePlatform.Android;
        Application.LoadLevel("game");
        Host.Step(0.1f);
        gm.showWaiting(0);
        Assert.NotNull(Find("Canvas_ui/Root/waiting(Clone)"));
    }

    [Fact]
    public void TimersRepeatFireOnceAndCancel()
    {
        // With no network, the NoNet panel appears between 1.5 s and 2.5 s and returns within 1 s
        // after being destroyed.
        Application.internetReachability = NetworkReachability.NotReachable;
        Start("game");
        const string net = "Canvas_ui/Root/NoNetPanel(Clone)";
        Host.Wait(1.5f);
        Assert.Null(Find(net));
        Host.Wait(1);
        Object.Destroy(Find(net));
        Host.Wait(1);
        Assert.NotNull(Find(net));
        timerManager tm = timerManager.GetInstance();
        List<object> fired = new List<object>();
        // The one-shot timer passes its argument once; the cancelled repeating timer never fires.
        tm.addTimer(1, (id, o) => fired.Add(o), "once");
        tm.cancelTimer(tm.addTimer(1, 1, (id, o) => fired.Add("cancelled")));
        Host.Wait(3);
        Assert.Equal(new object[] { "once" }, fired);
    }
}
