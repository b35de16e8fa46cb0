/*
 * Drives the game scene through the test host. Each test builds the scene with the base class's
 * Start, advances simulated time with Host.Wait and Host.Step, and taps objects by their hierarchy
 * path. It then checks state on the gameSceneManager and uiManager singletons, the host's log
 * lines and the saved database. The helpers below resolve the bag's slot container, so tests can
 * compare slot order and container height directly. The tests rely on the base class resetting
 * static level and store state, and they run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Bar is built from Ui, so moving uiPanel moves both; Bar is the container whose children are
    /// the bag slots.
    /// </summary>
    const string Ui = "Canvas_ui/Root/uiPanel/", Bar = Ui + "itemRoot/root/Viewport/root";

    /// <summary>
    /// The test never calls the private showItem, so the game can reach it only by its method name;
    /// it records what onMagnifierClick delivers.
    /// </summary>
    class ShowItemProbe : MonoBehaviour
    {
        public string got = "";
        /// <summary>
        /// Each name is appended with a trailing ';', so a repeated call stays visible and
        /// StartsWith checks the first one.
        /// </summary>
        void showItem(string name) { got += name + ";"; }
    }

    static gameSceneManager Gsm { get { return gameSceneManager.instance; } }
    static Transform Slots { get { return Find(Bar).transform; } }
    static string[] SlotNames { get { return Slots.Cast<Transform>().Select(t => t.name).ToArray(); } }
    /// <summary>
    /// The cast throws if the slot container is not a RectTransform; the height is what the bag
    /// resizes as slots are added.
    /// </summary>
    static float Height { get { return ((RectTransform)Slots).sizeDelta.y; } }
    /// <summary>
    /// A null source transform means nothing flies to the bag, so the tests expect the slot to
    /// exist immediately, unlike GetItem with a transform, which lands after about a second.
    /// </summary>
    static void Pick(params string[] names) { foreach (string n in names) uiManager.instance.GetItem(null, n); }
    /// <summary>
    /// Counts exact matches only, so a log line with extra text is not counted.
    /// </summary>
    static int Count(string line) { return Host.Logs.Count(l => l == line); }

    // Ads in a level: banner, video button, interstitial every 150 s, banner hidden on leaving.
    [Fact]
    public void AdsShowInLevelAndHideOnLeaving()
    {
        Start("game");
        Assert.True(Advertisement.isInitialized);
        Assert.True(Logged("[banner] show banner") && Advertisement.Banner.isShown);
        // The video button starts hidden and is expected to show after one more second.
        Assert.False(Find(Ui + "Button_vedio/Button").activeSelf);
        Host.Wait(1);
        Assert.True(Find(Ui + "Button_vedio/Button").activeSelf);
        // Start's 0.1 s + 1 + 148.8 is about 149.9 s, so no interstitial may play before 150 s.
        Host.Wait(148.8f);
        Assert.False(Logged("[ad] show video"));
        // The total is about 300.1 s, which gives exactly two shows, one per 150 s, each logged
        // with its own load.
        Host.Wait(150.2f);
        Assert.Equal(2, Count("[ad] show video"));
        Assert.Equal(2, Count("[ad] load video"));
        Click(Ui + "mask/root/Button_home");
        Assert.False(Advertisement.Banner.isShown);
        // After leaving, another 151 s must bring no third show, so the timer must stop with the
        // scene.
        Host.Wait(151);
        Assert.True(Logged("[scene] home"));
        Assert.Equal(2, Count("[ad] show video"));
    }

    // The in-game menu hides, comes back, and each button does its part.
    [Fact]
    public void InGameMenuButtons()
    {
        Start("game");
        // The label is the starting 3 coins with an X prefix.
        Assert.Equal("X3", TextAt(Ui + "mask/root/Button_Gold/Text"));
        Host.Wait(1.3f);
        // The menu root is expected at x 0 at about 1.4 s and slid to -550 by about 2.2 s.
        Assert.Equal(0f, Find(Ui + "mask/root").transform.localPosition.x);
        Host.Wait(0.8f);
        Assert.Equal(-550f, Find(Ui + "mask/root").transform.localPosition.x);
        Click(Ui + "Button_setting");
        Host.Wait(0.6f);
        Assert.False(Find(Ui + "Button_setting").activeSelf);
        // Button_setting hides itself, and the menu moves to -43 within 0.6 s.
        Assert.Equal(-43f, Find(Ui + "mask/root").transform.localPosition.x);
        Click(Ui + "Button_help");
        Assert.NotNull(Find("Canvas_ui/Root/helpPanel(Clone)"));
        Click(Ui + "mask/root/Button_removeAD");
        Assert.NotNull(Find("Canvas_ui/Root/storePanel(Clone)"));
        Click(Ui + "mask/root/Button_Gold");
        Click(Ui + "Button_vedio/Button");
        // Button_Gold and the video button each add their own ADPanel, so two clones are expected.
        Assert.Equal(2, Find(Ui).transform.Cast<Transform>().Count(t => t.name == "ADPanel(Clone)"));
        Click(Ui + "mask/root2/Button_voice");
        Click(Ui + "mask/root2/chenjiu");
        Assert.NotNull(Find(Ui + "voicePanel(Clone)"));
        Assert.NotNull(Find(Ui + "CJPanel(Clone)"));
        Click(Ui + "mask/root/Button_dianzan");
        Click(Ui + "mask/root2/more_game");
        Assert.Equal(2, Count("[url] http://studio.example"));
        Click(Ui + "mask/root/shouqi");
        Host.Wait(0.6f);
        Assert.True(Find(Ui + "Button_setting").activeSelf);
        // The home button must still lead through loading to home with the ad script cleared.
        ad_script.instance = null;
        Click(Ui + "mask/root/Button_home");
        Host.Wait(1.1f);
        Assert.True(Logged("[scene] loading") && Logged("[scene] home"));
        // There are eleven taps on menu buttons from setting to home, and each one is expected to
        // play btnCommon once.
        Assert.Equal(11, Count("[sound] btnCommon"));
    }

    // Picked items fly to the bag and are saved; select, look, use, compose; the bag opens and closes.
    [Fact]
    public void InventoryPickSelectUseCompose()
    {
        Start("game");
        GameObject key = Host.Build("g1_yuantong : Image");
        // The source object stays active; only its flying clone is removed once it lands after
        // about a second.
        uiManager.instance.GetItem(key.transform, "g1_yuantong");
        Host.Wait(1.1f);
        Assert.True(key.activeSelf);
        Assert.Null(Find(Ui + "g1_yuantong(Clone)"));
        Assert.Equal(new[] { "g1_yuantong" }, Gsm.itemList);
        // The saved inventory is the item names joined with commas.
        Assert.Equal("g1_yuantong", GameInfoDataManager.GetInstance().GetAllDontDestoryInventory());
        Pick("g1_fdj1");
        Click(Ui + "beibao");
        // Selecting a slot lights its Image_jihuo and opens the panel named Event_ plus the item
        // name.
        Click(Bar + "/g1_yuantong");
        Assert.True(Find(Bar + "/g1_yuantong/Image_jihuo").activeSelf);
        Assert.True(Find("Canvas_scene/PanelRoot/Event_g1_yuantong").activeSelf);
        Click(Ui + "look");
        Assert.True(Find("Canvas_scene/PanelRoot/Event_Look").activeSelf);
        Gsm.useItem("g1_yuantong");
        // A used item's slot goes, and empty places in the bar are filled by placeholder slots
        // named item.
        Assert.Equal(new[] { "g1_fdj1", "item" }, SlotNames.Take(2));
        Assert.Equal("g1_fdj1", GameInfoDataManager.GetInstance().GetAllDontDestoryInventory());
        Pick("g1_jbi");
        // Both inputs are removed and the result becomes the only item, in slot 0.
        Gsm.composeItem("g1_fdj1", "g1_jbi", "g1_box1");
        Assert.Equal(new[] { "g1_box1" }, Gsm.itemList);
        Assert.Equal("g1_box1", Slots.GetChild(0).name);
        Host.Wait(0.6f);
        Assert.True(Find(Ui + "itemRoot/huiqu").activeSelf);
        Click(Ui + "itemRoot/huiqu");
        Host.Wait(0.6f);
        Assert.False(Find(Ui + "itemRoot").activeSelf);
        Assert.True(Find(Ui + "beibao").activeSelf);
        // Item sprites are loaded from a folder per level, item2 for level 2.
        GameManager.cur_level = 2;
        Pick("g1_kong");
        Assert.Same(Resources.Load("item2/g1_kong", typeof(Sprite)), Find(Bar + "/g1_kong/daoju").GetComponent<UnityEngine.UI.Image>().sprite);
    }

    // The level's first scene opens; panels stack, come back, are reused; magnifier; global objects.
    [Fact]
    public void ScenePanelsStackAndMagnifier()
    {
        GameManager.cur_level = 2;
        Start("game");
        GameObject scene1 = Find("Canvas_scene/PanelRoot/scene1");
        Assert.True(scene1.activeSelf);
        // This panel opens at level 1, but at level 2 showPanel is expected to return null.
        Assert.Null(Gsm.showPanel("Event_g1_yuantong"));
        GameObject show = Gsm.showPanel("itemShow");
        Assert.False(scene1.activeSelf);
        Gsm.lastPanel();
        // lastPanel hides the current panel and reactivates the one that showPanel hid.
        Assert.True(scene1.activeSelf && !show.activeSelf);
        // A panel shown before is reused, not instantiated again.
        Assert.Same(show, Gsm.showPanel("itemShow"));
        ShowItemProbe probe = show.AddComponent<ShowItemProbe>();
        Gsm.heidPanel();
        Assert.False(show.activeSelf);
        // With nothing selected, the magnifier opens nothing.
        Gsm.onMagnifierClick();
        Assert.False(show.activeSelf);
        Gsm.getItem("g2_yaokongqi", true);
        Click(Ui + "beibao");
        Click(Bar + "/g2_yaokongqi");
        Gsm.onMagnifierClick();
        Assert.True(show.activeSelf);
        Assert.StartsWith("g2_yaokongqi;", probe.got);
        Gsm.registerGlobalOBJ("door", scene1);
        // A second registration under the same key replaces the first; an unknown key gives null.
        Gsm.registerGlobalOBJ("door", show);
        Assert.Same(show, Gsm.FindGlobalOBJ("door"));
        Assert.Null(Gsm.FindGlobalOBJ("key"));
    }

    // Items, lock records and open states are still there after a restart.
    [Fact]
    public void SavedGameDataSurvivesRestart()
    {
        SQLManager db = SQLManager.GetInstance();
        db.AddItem("g1_fdj1");
        db.AddItem("g1_jbi");
        db.SaveOverGuiZi(1, 2, 3, 7);
        db.ChangeOPState("lock", 1, true);
        Host.Reset();
        // another folder first, so the game reopens the file instead of keeping its connection
        Application.persistentDataPath = Path.Combine(data, "other");
        ad_SQL.GetInstance();
        Application.persistentDataPath = data;
        Assert.Equal("g1_fdj1,g1_jbi", GameInfoDataManager.GetInstance().GetAllDontDestoryInventory());
        // The getter returns object, so the expected values are boxed ints; a triple never saved
        // reads 0.
        Assert.Equal((object)7, db.GetOverGuiZi(1, 2, 3));
        Assert.Equal((object)0, db.GetOverGuiZi(1, 2, 4));
        Assert.True(db.GetOPState("lock", 1));
    }

    [Fact]
    public void SavedItemsAreKeptPerLevelAndRecordsReplaced()
    {
        SQLManager db = SQLManager.GetInstance();
        db.AddItem("k");
        // The same item is saved twice, and the level 2 UseItem must not remove it, so saved items
        // are kept per level.
        db.AddItem("k");
        GameManager.cur_level = 2;
        Assert.False(db.UseItem("k"));
        GameManager.cur_level = 1;
        Assert.True(db.UseItem("k"));
        // One use at level 1 removes only one of the two copies.
        Assert.Equal("k", GameInfoDataManager.GetInstance().GetAllDontDestoryInventory());
        db.SaveOverGuiZi(1, 1, 1, 5);
        db.SaveOverGuiZi(1, 1, 1, 6);
        Assert.Equal((object)6, db.GetOverGuiZi(1, 1, 1));
        db.ChangeOPState("x", 1, true);
        db.ChangeOPState("x", 1, false);
        Assert.False(db.GetOPState("x", 1));
        db.ChangeOPState("x", 2, true);
        // Setting id 2 must not touch id 1, which stays false after being reset.
        Assert.False(db.GetOPState("x", 1));
    }

    [Fact]
    public void RemovedAdsShowNoBannerNorInterstitial()
    {
        Start("game");
        GameManager.GetInstance().RestoreAds();
        Assert.False(Advertisement.Banner.isShown);
        Assert.True(ad_script.GetInstance().noAds());
        Host.Wait(151);
        Assert.False(Logged("[ad] show video"));
        GameManager.GetInstance().loadLevel(1);
        Host.Wait(1.2f);
        Assert.NotNull(Gsm);
        // Only the first game start showed the banner; after RestoreAds, loading level 1 again
        // shows none.
        Assert.Equal(1, Count("[banner] show banner"));
        Assert.False(Advertisement.Banner.isShown);
    }

    [Fact]
    public void BagGrowsPastSixSlotsAndShrinksBack()
    {
        Start("game");
        Pick("a", "b", "c", "d", "e", "f");
        Assert.Equal(6, Slots.childCount);
        // Six slots give a height of 574, and each slot beyond six adds 94: 8 slots give 574 + 2 ×
        // 94 = 762.
        Assert.Equal(574f, Height);
        Pick("g", "h");
        Assert.Equal(new[] { "a", "b", "c", "d", "e", "f", "g", "h" }, SlotNames);
        Assert.Equal(762f, Height);
        Slots.localPosition = new Vector3(0, 200, 0);
        Gsm.useItem("b");
        Assert.Equal(668f, Height);
        Gsm.useItem("g");
        Assert.Equal(new[] { "a", "c", "d", "e", "f", "h" }, SlotNames);
        Assert.Equal(574f, Height);
        // Shrinking back to six slots also resets the scroll position to y 0.
        Assert.Equal(0f, Slots.localPosition.y);
        Gsm.useItem("a");
        Assert.Equal(new[] { "c", "d", "e", "f", "h", "item" }, SlotNames);
        // The bar keeps at least six slots by padding with item placeholders, so the height stays
        // 574.
        Assert.Equal(574f, Height);
    }

    [Fact]
    public void PanelStackHidesRestoresAndDestroys()
    {
        Start("game");
        GameObject scene1 = Find("Canvas_scene/PanelRoot/scene1");
        GameObject a = Gsm.showPanel("Event_g1_box1");
        // Passing false keeps the previous panel visible, so both a and b are active.
        GameObject b = Gsm.showPanel("Event_g1_jbi", false);
        Assert.True(a.activeSelf && b.activeSelf);
        Assert.Same(a, Gsm.showPanel("Event_g1_box1"));
        Assert.False(b.activeSelf);
        Gsm.lastPanel(false, true);
        Host.Step(0.1f);
        // The destroy takes effect only after a frame; a == null uses Unity's equality for
        // destroyed objects.
        Assert.True(a == null && b.activeSelf);
        Assert.NotSame(a, Gsm.showPanel("Event_g1_box1"));
        Gsm.heidPanel(true);
        Gsm.lastPanel();
        // After heidPanel(true), lastPanel goes back to scene1 and b stays hidden.
        Assert.True(scene1.activeSelf && !b.activeSelf);
    }

    [Fact]
    public void GetItemAddsOnlyTheItemAndEmptySlotSelectsNothing()
    {
        Start("game");
        GameObject key = Host.Build("g1_yuantong : Image");
        Gsm.getItem(key.transform, "g1_yuantong");
        // The item joins itemList only when its flight lands, about a second later.
        Assert.Empty(Gsm.itemList);
        Host.Wait(1.1f);
        Assert.Equal(new[] { "g1_yuantong" }, Gsm.itemList);
        Click(Ui + "beibao");
        Click(Bar + "/g1_yuantong");
        Gsm.lastPanel();
        // Slot 1 is a placeholder here, so selecting it must clear the selection and every
        // highlight.
        uiManager.instance.selectItem(Slots.GetChild(1));
        Assert.Null(Gsm.GetSelectOBJ());
        Assert.False(Find("Canvas_scene/PanelRoot/Event_g1_yuantong").activeSelf);
        Assert.DoesNotContain(Slots.Cast<Transform>(), t => t.Find("Image_jihuo").gameObject.activeSelf);
    }

    [Fact]
    public void ComposeLeavesTheBarShowingTheBag()
    {
        Start("game");
        Pick("a", "b", "c", "d", "e", "f", "g", "h");
        Gsm.composeItem("a", "b", "ab");
        Assert.Equal(Gsm.itemList, SlotNames);
        Gsm.composeItem("c", "d", "cd");
        Gsm.composeItem("e", "f", "ef");
        // Each compose removes its two inputs and appends the result after the remaining items,
        // then the placeholders.
        Assert.Equal(new[] { "g", "h", "ab", "cd", "ef", "item" }, SlotNames);
        Assert.Equal(Gsm.itemList, uiManager.instance.itemListName.Cast<string>());
        // itemCount counts real items only, not placeholders.
        Assert.Equal(5, uiManager.instance.itemCount);
        Pick("i");
        Gsm.useItem("g");
        Gsm.useItem("ab");
        // After one more pick and two uses, four real items remain, padded with two placeholders
        // to six.
        Assert.Equal(new[] { "h", "cd", "ef", "i", "item", "item" }, SlotNames);
        Click(Ui + "beibao");
        Click(Bar + "/i");
        Assert.Equal("i", Gsm.GetSelectOBJ().name);
    }
}
