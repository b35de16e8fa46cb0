/*
 * Drives the in-level HUD: a sliding settings bar, an inventory bar of item slots, a fly-to-bag
 * animation for picked-up items, and the detail panels opened when a slot is selected. Awake looks
 * up the buttons under this transform and routes them all to Click, which dispatches by comparing
 * the pressed Transform with each stored reference. Items enter through GetItem, which animates a
 * copy and then hands the name to gameSceneManager. addItem/initAddItem and deleItem keep
 * itemListName, itemCount and the slot children in the same order. Selecting a slot runs
 * selectItem, then hasEvent and a per-level handler, which calls closePanel for the shared
 * showOBJ/zhiOBJ slots before opening or keeping the matching panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The latest instance to run Awake is stored in instance, so other code reaches the HUD through
/// that static field.
/// </summary>
public class uiManager : MonoBehaviour
{
    //声明对象,后名规

    //道具区域
    Transform btn_help;
    Transform btn_home;
    Transform btn_dianzan;
    Transform btn_moreGame;
    Transform Gold;
    Transform itemRoot;
    Transform itemRootShow;

    Transform Magnifier;
    Transform itemClone;
    Transform addGoldRoot;

    Transform setting_btn;
    Transform root;

    Transform vedio_btn;
    Transform removeAD_btn;
    Transform root2;
    Transform voice_btn;
    Transform shouHui_btn;
    Transform huiquBtn;
    Transform chenjiu_btn;

    //道具区域 

    public static uiManager instance;

    /// <summary>
    /// Number of items shown in the bar. initAddItem, deleItem and updataItemList keep it equal to
    /// itemListName.Count, and it decides whether a new item reuses one of the first six slots or
    /// gets a cloned one.
    /// </summary>
    public int itemCount;

    /// <summary>
    /// While true, Update counts showTime up and auto-hides the settings bar at 10 seconds;
    /// hideSetting clears it and the settings button sets it again.
    /// </summary>
    bool isShowSetting;
    /// <summary>
    /// Seconds the settings bar has been open. Awake starts it at 8.5, so the bar first hides about
    /// 1.5 s into the level (8.5 + 1.5 = 10); pressing settings resets it to 0 for a full 10 s.
    /// </summary>
    float showTime;

    void Awake()
    {
        instance = this;
        isShowSetting = true;
        itemCount = 0;
        showTime=8.5f;

        //道具栏
        root = transform.Find("mask/root");
        root2 = transform.Find("mask/root2");
        setting_btn = transform.Find("Button_setting");
        btn_help = transform.Find("Button_help");
        btn_home = transform.Find("mask/root/Button_home");
        btn_dianzan = transform.Find("mask/root/Button_dianzan");
        btn_moreGame = transform.Find("mask/root2/more_game");
        Gold = transform.Find("mask/root/Button_Gold");
        itemRoot = transform.Find("itemRoot/root/Viewport/root");
        itemRootShow = transform.Find("itemRoot");
        // Looked up under itemRootShow rather than this transform, so the close button moves with
        // the inventory bar.
        huiquBtn = itemRootShow.Find("huiqu");
        chenjiu_btn = transform.Find("mask/root2/chenjiu");

        // Template for slots; initAddItem, fillSlot and initItemRoot instantiate it under
        // itemRoot.
        itemClone = transform.Find("item");
        lookBtn = transform.Find("look");
        // Same path as Gold, so the gold button is stored twice and this reference is the one
        // Click compares against.
        addGoldRoot = transform.Find("mask/root/Button_Gold");

        vedio_btn = transform.Find("Button_vedio/Button");
        removeAD_btn = transform.Find("mask/root/Button_removeAD");
        voice_btn = transform.Find("mask/root2/Button_voice");

        shouHui_btn = transform.Find("mask/root/shouqi");

        // Every button shares the one Click handler, which tells them apart by Transform identity.
        NewEventInterface.AddOnEvent(lookBtn, Click);
        NewEventInterface.AddOnEvent(chenjiu_btn, Click);

        NewEventInterface.AddOnEvent(shouHui_btn, Click);

        NewEventInterface.AddOnEvent(btn_help, Click);
        NewEventInterface.AddOnEvent(btn_home, Click);
        NewEventInterface.AddOnEvent(btn_dianzan, Click);
        NewEventInterface.AddOnEvent(btn_moreGame, Click);
        NewEventInterface.AddOnEvent(addGoldRoot, Click);
        NewEventInterface.AddOnEvent(setting_btn, Click);
        NewEventInterface.AddOnEvent(vedio_btn, Click);
        NewEventInterface.AddOnEvent(removeAD_btn, Click);
        NewEventInterface.AddOnEvent(voice_btn, Click);

        // beibao and openBeibao are public fields that this class never assigns, so they must
        // already be set when Awake runs.
        NewEventInterface.AddOnEvent(beibao, Click);
        NewEventInterface.AddOnEvent(openBeibao, Click);
        NewEventInterface.AddOnEvent(huiquBtn, Click);

        //道具栏

        //显示金币
        transform.Find("mask/root/Button_Gold/Text").GetComponent<Text>().text = "X" + GameManager.GetInstance().getGoldCount();
        // Level 0 shows none of the settings bar, help or video button, and Update also skips its
        // timer there.
        if (GameManager.cur_level == 0)
        {
            setting_btn.gameObject.SetActive(false);
            root.gameObject.SetActive(false);
            root2.gameObject.SetActive(false);
            btn_help.gameObject.SetActive(false);
            transform.Find("Button_vedio").gameObject.SetActive(false);
        }
    }
    void Update()
    {
        // 122 is the value Click stores when leaving for the home scene, and 0 is the level that
        // hides the bar in Awake, so the auto-hide timer runs in neither.
        if (GameManager.cur_level == 122 || GameManager.cur_level == 0)
        {
            return;
        }

        if (isShowSetting)
        {
            showTime += Time.deltaTime;
            if (showTime >= 10f)
            {
                hideSetting();
            }
        }
    }
    /// <summary>
    /// Called by the timer and by the collapse button. It stops the timer and slides root to x =
    /// -550 and root2 to y = 388 over 0.5 s. The settings button comes back through OnKill, which
    /// DOTween fires when the tween ends, so it appears after the bar has slid away.
    /// </summary>
    void hideSetting()
    {
        isShowSetting = false;
        showTime = 0;
        // The -550 and 388 targets are the hidden positions; Click on setting_btn slides back to
        // -43 and 49.
        root.DOLocalMoveX(-550, 0.5f).OnKill(showBtn);
        root2.DOLocalMoveY(388, 0.5f);
    }
    void showBtn()
    {
        setting_btn.gameObject.SetActive(true);
    }
    /// <summary>
    /// Toggles the inventory bar. Opening activates it first so the slide to 524 is visible;
    /// closing slides to 655 and deactivates in hideInventory only after the slide, so the bar never
    /// vanishes mid-move.
    /// </summary>
    void showInventory()
    {
        if (itemRootShow.gameObject.activeSelf)
        {
            itemRootShow.DOLocalMoveX(655, 0.5f).OnKill(hideInventory);
            // The close button is hidden at once, and showHuiquBtn brings it back only after an
            // opening slide ends.
            huiquBtn.gameObject.SetActive(false);
        }
        else
        {
            itemRootShow.gameObject.SetActive(true);
            // beibao and openBeibao swap while the bar is open; hideInventory swaps them back
            // after the closing slide.
            beibao.gameObject.SetActive(false);
            openBeibao.gameObject.SetActive(true);
            itemRootShow.DOLocalMoveX(524, 0.5f).OnKill(showHuiquBtn);
        }
        
    }
    void hideInventory()
    {
        itemRootShow.gameObject.SetActive(false);
        beibao.gameObject.SetActive(true);
        openBeibao.gameObject.SetActive(false);
    }
    void showHuiquBtn()
    {
        huiquBtn.gameObject.SetActive(true);
    }
    //事件监听，道具栏
    public void Click(Transform tr)
    {
        // The click sound plays before the branch is chosen, for every button routed here.
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (tr == btn_help)
        {
            GameManager.GetInstance().reqHelp();
        }
        else if (tr == btn_home)
        {
            // Without the ad script there is no banner to hide; leaving for home goes on either way.
            if (ad_script.instance != null)
            {
                ad_script.GetInstance().hiedBanner();
            }
            // 122 also makes Update skip the settings timer while the loading scene is being
            // entered.
            GameManager.cur_level = 122; //设置等级
            Application.LoadLevelAsync("loading"); //进入加载
        }
        else if (tr == btn_dianzan)
        {
            // The rating and gold buttons reset showTime, giving the settings bar another full 10
            // s before it auto-hides.
            showTime = 0;
            GameManager.GetInstance().goToPJ();
        }
        else if (tr == btn_moreGame)
        {
            GameManager.GetInstance().moGame();
        }
        else if (tr == removeAD_btn)
        {
            GameManager.GetInstance().showStore();
        }
        else if (tr == beibao || tr==huiquBtn||tr==openBeibao)
        {
            // All three bag buttons toggle; showInventory decides between open and close from the
            // bar's current active state.
            showInventory();
        }
        else if (tr == addGoldRoot)
        {
            showTime = 0;
            PanelManager.GetInstance().LoadOther("Prefabs/public/ADPanel", transform);
        }
        else if (tr == voice_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/voicePanel", transform);
        }
        else if (tr == setting_btn)
        {
            // Reverses hideSetting: the button hides, root and root2 slide back to -43 and 49, and
            // the 10 s timer restarts from 0.
            setting_btn.gameObject.SetActive(false);

            root.DOLocalMoveX(-43, 0.5f);
            root2.DOLocalMoveY(49, 0.5f);
            isShowSetting = true;
            showTime = 0;
        }
        else if (tr == vedio_btn)
        {
            // Opens the same ad panel prefab as the gold button.
            PanelManager.GetInstance().LoadOther("Prefabs/public/ADPanel", transform);

        }
        else if (tr == shouHui_btn)
        {
            hideSetting();
        }
        else if (tr == lookBtn)
        {
            // Passes the name of the object gameSceneManager reports as selected; showLookItem
            // picks the panel by that name.
            showLookItem(gameSceneManager.instance.GetSelectOBJ().name);
        }
        else if (tr == chenjiu_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/CJPanel", transform);
        }
    }

    /// <summary>
    /// Resets every slot under itemRoot to empty: icon and highlight hidden, button listeners
    /// removed, name back to "item". The name matters because selectItem treats a slot called
    /// "item" as empty, and deleItem finds slots by item name.
    /// </summary>
    void deleImage()
    {
        //清理No1图片
        for (int q = 0; q < itemRoot.childCount; q++)
        {
            Transform itemChild = itemRoot.GetChild(q);

            itemChild.Find("daoju").gameObject.SetActive(false);
            itemChild.Find("Image_jihuo").gameObject.SetActive(false);
            itemChild.GetComponent<Button>().onClick.RemoveAllListeners();
            itemChild.name = "item";
        }
    }
    /// <summary>
    /// 初始化添加项
    /// </summary>
    /// <param name="itemName"></param>
    public void initAddItem(string itemName)
    {
        // itemCount is raised before the slot is picked, so the first item (count 1) goes to child
        // 0 and the sixth to child 5. From the seventh item on, a fresh clone is appended. Reusing
        // child itemCount-1 requires itemRoot to already hold at least six children.
        itemCount++;
        itemListName.Add(itemName);

        Transform itemChild;
        if (itemCount <= 6)//展示Item 子项
        {
            itemChild = itemRoot.GetChild(itemCount - 1);
        }
        else
        {
            itemChild = Instantiate(itemClone);
            itemChild.SetParent(itemRoot, false);
            itemChild.gameObject.SetActive(true);
        }

        string itemPath = string.Empty;

        // Level 1 loads icons from the item folder and every other level from item2, both through
        // Resources.
        if (GameManager.cur_level == 1)
        {
            itemPath = "item/";
        }
        else
        {
            itemPath = "item2/";
        }

        Sprite spr = Resources.Load(itemPath + itemName, typeof(Sprite)) as Sprite;
        // A missing icon is logged and replaced by the default sprite, so the slot is still filled
        // and named.
        if (spr == null)
        {
            print("没有找到资源,已经加载默认图标，请检查！！！" + itemName);
            spr = Resources.Load("default", typeof(Sprite)) as Sprite;
        }

        // The slot takes the item's name, and deleItem and selectItem identify slots by this name.
        itemChild.name = itemName;
        GameObject daoju = itemChild.Find("daoju").gameObject;
        daoju.GetComponent<Image>().sprite = spr;
        // Wires the slot to selectItem, which receives this slot's Transform when it is pressed.
        NewEventInterface.AddOnEvent(itemChild, selectItem, "ButtononClick");
        daoju.SetActive(true);

        int num_itemRoot;//物品父物体里子物体数量

        // The content height covers at least six rows and grows with itemCount once there are
        // seven or more children. Each row is 94 units plus 10 of padding: six rows give 574 and
        // eight items give 762.
        if (itemRoot.childCount < 7)
        {
            num_itemRoot = 6;
        }
        else
        {
            num_itemRoot = itemCount;
        }
        //实用：动态修改父件高度 接下来就能实现滚动条
        itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 94 * num_itemRoot + 10);
    }

    /// <summary>
    /// 添加道具
    /// </summary>
    /// <param name="itemName"></param>
    public void addItem(string itemName)
    {
        initAddItem(itemName);
    }

    /// <summary>
    /// 删除道具
    /// </summary>
    /// <param name="itemName"></param>
    public void deleItem(string itemName)
    {
        // A name that is not in the bar is logged and ignored, so nothing is consumed.
        if (!itemListName.Contains(itemName))
        {
            print("没有该道具--" + itemName);
            return;
        }

        // The stored item is used first. If SQLManager refuses, the bar, list and count stay
        // unchanged.
        if (!SQLManager.GetInstance().UseItem(itemName))
        {
            return;
        }
        itemCount--;
        // ArrayList.Remove drops only the first matching name, so a duplicate stays listed once.
        itemListName.Remove(itemName);

        //清理No1图片
        if (itemRoot.childCount < 7)
        {
            // With six or fewer slots, all are emptied and refilled from itemListName in order, so
            // the remaining items move up to close the gap. For example, removing b from [a, b, c]
            // leaves a in slot 0 and c in slot 1.
            deleImage();
            for (int i = 0; i < itemListName.Count; i++)
            {
                fillSlot((string)itemListName[i], i);
            }
        }
        else
        {
            // With seven or more slots, the first slot carrying the name is destroyed outright.
            // DestroyImmediate makes childCount drop at once, which the height check below relies
            // on.
            for (int i = 0; i < itemRoot.childCount; i++)
            {
                if (itemRoot.GetChild(i).name == itemName)
                {
                    DestroyImmediate(itemRoot.GetChild(i).gameObject);
                    break;
                }
            }
        }


        /**********************/
        int num_itemRoot;//物品父物体里子物体数量

        // Once the bar is back to six or fewer slots, the content returns to y = 0 so it is not
        // left scrolled past its shortened height.
        if (itemRoot.childCount < 7)
        {
            num_itemRoot = 6;
            itemRoot.localPosition = new Vector3(itemRoot.localPosition.x, 0, 0);
        }
        else
        {
            num_itemRoot = itemCount;
        }
        //实用：动态修改父件高度 接下来就能实现滚动条
        itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 94 * num_itemRoot + 10);

        // The look button is hidden after every successful removal.
        heidLookItem();
    }
    /// <summary>
    /// Fills slot i with itemName the same way initAddItem fills a slot, but picks the slot by
    /// index instead of by itemCount. deleItem calls it for each list index in order.
    /// </summary>
    private void fillSlot(string itemName, int i)
    {
        Transform itemChild;
        if (i < 6)
        {
            itemChild = itemRoot.GetChild(i);
        }
        else if (itemRoot.GetChild(i) == null)
        {
            itemChild = Instantiate(itemClone);
            itemChild.SetParent(itemRoot, false);
            itemChild.gameObject.SetActive(true);
        }
        else
        {
            itemChild = itemRoot.GetChild(i);
        }

        string itemPath = string.Empty;
        if (GameManager.cur_level == 1)
        {
            itemPath = "item/";
        }
        else
        {
            itemPath = "item2/";
        }

        Sprite spr = Resources.Load(itemPath + itemName, typeof(Sprite)) as Sprite;
        if (spr == null)
        {
            print("没有找到资源,已经加载默认图标，请检查！！！" + itemName);
            spr = Resources.Load("default", typeof(Sprite)) as Sprite;
        }

        itemChild.name = itemName;
        GameObject daoju = itemChild.Find("daoju").gameObject;
        daoju.GetComponent<Image>().sprite = spr;
        NewEventInterface.AddOnEvent(itemChild, selectItem, "ButtononClick");
        daoju.SetActive(true);


    }
    /// <summary>
    /// Item names in slot order: initAddItem appends and deleItem removes. The refill in deleItem
    /// depends on this order matching the slots.
    /// </summary>
    public ArrayList itemListName = new ArrayList();//道具名字列表
    ArrayList DontDestoryInventoryItems = new ArrayList();//不可以删除的Itam列表

    /// <summary>
    /// 页面跳转时，仅仅更新Item 展示列
    /// </summary>
    public void updataItemList()
    {
        // 按背包重建道具栏：多出六格的立即删除，其余清空后依次放入，itemListName 与 itemCount 随之同步
        for (int i = itemRoot.childCount - 1; i >= 6; i--)
        {
            DestroyImmediate(itemRoot.GetChild(i).gameObject);
        }
        // The six kept slots are emptied and the list and count reset, so the loop below refills
        // them from slot 0 in the order of gameSceneManager.itemList, cloning extra slots past
        // six.
        deleImage();
        itemListName.Clear();
        itemCount = 0;
        foreach (string itemName in gameSceneManager.instance.itemList)
        {
            initAddItem(itemName);
        }
    }

    /// <summary>
    /// 根据背包内容进行初始化 显示背包内容
    /// </summary>
    public void initItemRoot(int item_count)
    {
        //1.清理原有道具栏List
        for (int i = itemRoot.childCount - 1; i >= 0; i--)
        {
            // DestroyImmediate, so the new slots below are the only children from here on.
            DestroyImmediate(itemRoot.GetChild(i).gameObject);
        }

        int num_itemRoot;//物品父物体里子物体数量
        // Same rule as initAddItem: at least six slots, or one per item beyond that. Three items
        // still get 6 slots, while nine items get 9 slots and a height of 94 * 9 + 10 = 856.
        if (item_count < 7)
        {
            num_itemRoot = 6;
        }
        else
        {
            num_itemRoot = item_count;
        }
        //2.复制出跟背包道具数量一样的物体，且保证道具栏子物体数量相同
        for (int i = 0; i < num_itemRoot; i++)
        {

            // Fresh clones of the item template, left empty until the caller fills them.
            Transform itemChild = Instantiate(itemClone);
            itemChild.SetParent(itemRoot, false);
            itemChild.gameObject.SetActive(true);
        }
        //实用：动态修改父件高度 接下来就能实现滚动条
        itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 94 * num_itemRoot + 10);

    }

    /// <summary>
    /// 清楚选中道具的激活框
    /// </summary>
    /// <param name="go"></param>
    public void clearSeleObj(GameObject go)
    {
        // Hides the highlight frame on every slot.
        for (int i = 0, len = itemRoot.childCount; i < len; i++)
        {
            //这里设置子物体状态
            itemRoot.GetChild(i).Find("Image_jihuo").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化背包内容 展示在道具栏上
    /// </summary>
    void initItemList()
    {
        //获取当前背包内容
        List<string> item_list = gameSceneManager.instance.itemList;

        //根据背包内容初始化道具栏数量
        initItemRoot(item_list.Count);

        //根据道具栏数量依次填入道具信息  
        for (int i = 0; i < item_list.Count; i++)
        {
            // Unlike initAddItem, a missing icon stops the loop with no default sprite, leaving
            // this slot and every later one empty.
            Sprite spr = Resources.Load((GameManager.cur_level == 1 ? "item/" : "item2/") + item_list[i], typeof(Sprite)) as Sprite;
            if (spr == null)
            {
                print(item_list[i]);
                print("没有找到资源"); return;
            }
            //变更道具名
            itemRoot.GetChild(i).name = item_list[i];
            //获取对应道具栏对应物体
            GameObject daoju = itemRoot.GetChild(i).Find("daoju").gameObject;
            //更换<道具栏对应物体 图片>为<对应item图片>
            daoju.GetComponent<Image>().sprite = spr;
            //为<道具栏对应物体>添加监听
            NewEventInterface.AddOnEvent(itemRoot.GetChild(i), selectItem, "ButtononClick");
            //激活对象显示物体
            daoju.SetActive(true);
        }
    }

    /// <summary>
    /// 选中道具栏某Item 的激活状态 （影响绿色激活框显示）
    /// </summary>
    /// <param name="tr"></param>
    public void selectItem(Transform tr)
    {
        // Every slot's highlight is turned off first, so at most one shows afterwards.
        audioManager.GetInstance().PlaySoundEffect("music/lookItem");

        for (int i = 0, len = itemRoot.childCount; i < len; i++)
        {
            //这里设置子物体状态
            itemRoot.GetChild(i).Find("Image_jihuo").gameObject.SetActive(false);
        }
        if (tr != null)
        {
            tr.Find("Image_jihuo").gameObject.SetActive(true);
            // A slot still named "item" is empty. Its highlight is removed again and the scene is
            // told nothing is selected, without running any item event.
            if (tr.name == "item")
            {
                tr.Find("Image_jihuo").gameObject.SetActive(false);
                gameSceneManager.instance.onSelectItem(null);
                return;
            }
        }
        // For a filled slot, the scene gets the slot's GameObject as the selection, and hasEvent
        // opens the panel for the slot's name.
        gameSceneManager.instance.onSelectItem(tr.gameObject);
        hasEvent(tr.name);
    }

    public void GetItem(Transform item, string itemName, bool dontDestoryItemByLoad = true)
    {
        // The item is recorded through SQLManager before any animation starts, so the record does
        // not wait for the tweens.
        SQLManager.GetInstance().AddItem(itemName);
        if (item == null)
        {
            // With no Transform to animate, the scene gets the item name at once.
            gameSceneManager.instance.getItem(itemName);
            return;
        }
        // A copy is animated so the original scene object is left as it is. The same position,
        // rotation and parent put the copy exactly over the original at first.
        GameObject copy_go = Instantiate(item.gameObject, item.position, item.rotation, item.parent);
        item = copy_go.transform;

        // Moving the copy under this UI with worldPositionStays true keeps it where it was on
        // screen while its local coordinates change to this transform's space, which the local
        // targets below use.
        item.SetParent(this.transform, true);

        item.gameObject.SetActive(true);

        // Clears the material so the copy renders with the Image's default.
        item.GetComponent<Image>().material = null;

        // Local zero is this transform's origin, so the copy travels there while growing to double
        // size.
        item.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
        // Grows to double size at the screen centre for 0.5 s, then flyToBag sends it to the bag.
        item.DOScale(2f, 0.5f).OnKill(() => flyToBag(item, itemName));


    }
    /// <summary>
    /// Shrinks to nothing over 0.5 s while flying to the bag; putInBag adds the item only after the
    /// shrink ends.
    /// </summary>
    void flyToBag(Transform item, string itemName)
    {
        // The shrink and the move both last 0.5 s, so putInBag runs as the copy reaches its
        // target.
        item.DOScale(0f, 0.5f).OnKill(() => putInBag(item, itemName));
        if (itemRootShow.gameObject.activeSelf)
        {
            // With the bar open, the target is at beibao's x, and y is chosen from itemCount,
            // which does not yet include this item. A count of 0 gives y 200, 1 gives 100, 2 gives
            // 0 and 3 gives -100; 4 or more all use -163.
            if (itemCount < 4)
            {
                item.DOLocalMove(new Vector3(beibao.transform.localPosition.x, 100 - (itemCount - 1) * 100), 0.5f);
            }
            else
            {
                item.DOLocalMove(new Vector3(beibao.transform.localPosition.x, -163), 0.5f);
            }
        }
        else
        {
            // With the bar closed, the copy flies to the bag button's own local position.
            item.DOLocalMove(beibao.transform.localPosition, 0.5f);
        }


    }
    /// <summary>
    /// Runs after the shrink: it hides the copy, passes the name to gameSceneManager, then destroys
    /// the copy.
    /// </summary>
    void putInBag(Transform item, string itemName)
    {
        item.gameObject.SetActive(false);
        gameSceneManager.instance.getItem(itemName);
        DestroyObject(item.gameObject);

    }

    /// <summary>
    /// 土子看道具界面
    /// </summary>
    void showLookItem(string name)
    {
        // Names other than g5_tuzi_LookItem share the Event_Look panel in showOBJ6. closePanel is
        // told to spare showOBJ6, and an already open panel is reused but always sent show.
        if (name != "g5_tuzi_LookItem")
        {
            closePanel(showOBJ6);
            if (showOBJ6 == null || !showOBJ6.gameObject.activeSelf)
            {
                showOBJ6 = PanelManager.GetInstance().Load(string.Empty, "Event_Look");
            }
            showOBJ6.SendMessage("show");
        }
        else
        {
            // g5_tuzi_LookItem uses showOBJ7 and the ComonPanel path, and gets no show message.
            closePanel(showOBJ7);
            if (showOBJ7 == null || !showOBJ7.gameObject.activeSelf)
            {
                showOBJ7 = PanelManager.GetInstance().Load("ComonPanel/","Event_g5_tuzi_LookItem");
            }
        }

    }
    /// <summary>
    /// Bag button and its open-state counterpart. showInventory and hideInventory keep only one of
    /// them active, and flyToBag aims at beibao's position.
    /// </summary>
    public Transform beibao, openBeibao;

    /// <summary>
    /// Found in Awake under look; Click opens the look panel from it, and heidLookItem hides it.
    /// </summary>
    public Transform lookBtn;


    public void heidLookItem()
    {
        if (lookBtn.gameObject.activeSelf)
        {
            lookBtn.gameObject.SetActive(false);
        }
    }
    //各个道具的事件
    private void hasEvent(string name)
    {
        // Only levels 1, 2 and 3 have item events; on any other level, selection ends after the
        // scene is told.
        if (GameManager.cur_level == 1)
        {
            // On levels 1 and 3, any name containing zhi opens the shared Event_zhi panel, sends
            // it show on every selection and skips the level handler. Level 2 has no such check.
            if (name.Contains("zhi"))
            {
                closePanel(zhiOBJ);
                if (zhiOBJ == null || !zhiOBJ.gameObject.activeSelf)
                {
                    zhiOBJ = PanelManager.GetInstance().Load(string.Empty, "Event_zhi");
                }
                zhiOBJ.SendMessage("show");
                return;
            }
            level1Event(name);
        }
        else if (GameManager.cur_level == 2)
        {

            level2Event(name);

        }
        else if (GameManager.cur_level == 3)
        {
            if (name.Contains("zhi"))
            {
                closePanel(zhiOBJ);
                if (zhiOBJ == null || !zhiOBJ.gameObject.activeSelf)
                {
                    zhiOBJ = PanelManager.GetInstance().Load(string.Empty, "Event_zhi");
                }
                zhiOBJ.SendMessage("show");
                return;
            }
            level3Event(name);
        }
    }

    /// <summary>
    /// Each branch follows one pattern: closePanel for the other tracked panels, then load the
    /// panel into its showOBJ slot only if that slot is empty or inactive. Reselecting an item
    /// while its panel is open therefore keeps that panel. Slot fields are shared between levels
    /// and showLookItem; showOBJ6, for example, holds both Event_g1_jbi and the look panel.
    /// </summary>
    private void level1Event(string name)
    {
        if (name == "g1_yuantong")
        {
            closePanel(showOBJ1);
             if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)            {
                 showOBJ1 =gameSceneManager.instance. showPanel("Event_g1_yuantong");
            }
        }
        else if (name == "g1_fdj1")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_g1_fdj1");
            }
        }
        else if (name == "g1_wyj_2")
        {
            closePanel(showOBJ3);
            if (showOBJ3 == null || !showOBJ3.gameObject.activeSelf)
            {
                showOBJ3 = gameSceneManager.instance.showPanel("Event_g1_wyj_2");
            }
        }
        else if (name == "g1_box1")
        {
            closePanel(showOBJ4);
            if (showOBJ4 == null || !showOBJ4.gameObject.activeSelf)
            {
                showOBJ4 = gameSceneManager.instance.showPanel("Event_g1_box1");
            }
        }
        else if (name == "g1_mofan"||name=="g1_mofan_2")
        {
            // Both mofan names open the same Event_g1_mofan panel.
            closePanel(showOBJ5);
            if (showOBJ5 == null || !showOBJ5.gameObject.activeSelf)
            {
                showOBJ5 = gameSceneManager.instance.showPanel("Event_g1_mofan");
            }
        }
        else if (name == "g1_jbi")
        {
            closePanel(showOBJ6);
            if (showOBJ6 == null || !showOBJ6.gameObject.activeSelf)
            {
                showOBJ6 = gameSceneManager.instance.showPanel("Event_g1_jbi");
            }
        }
        else if (name == "g3_zhi1")
        {
            closePanel(showOBJ7);
            if (showOBJ7 == null || !showOBJ7.gameObject.activeSelf)
            {
                showOBJ7 = gameSceneManager.instance.showPanel("Event_g3_zhi1");
            }
        }
    }

    /// <summary>
    /// Same close-then-open pattern as level1Event. g1_jbi and g3_zhi1 use the same panels and
    /// slots as on level 1.
    /// </summary>
    private void level2Event(string name)
    {

        if (name == "g1_kong")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_g1_kong");
            }
        }
        else if (name == "g2_shoudiantong")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_g2_shoudiantong");
            }
        }
        else if (name == "g2_yaokongqi")
        {
            closePanel(showOBJ3);
            if (showOBJ3 == null || !showOBJ3.gameObject.activeSelf)
            {
                showOBJ3 = gameSceneManager.instance.showPanel("Event_g2_yaokongqi");
            }
        }
        else if (name == "g2_beizi_bai")
        {
            closePanel(showOBJ4);
            if (showOBJ4 == null || !showOBJ4.gameObject.activeSelf)
            {
                showOBJ4 = gameSceneManager.instance.showPanel("Event_g2_beizi_bai");
            }
        }
        else if (name == "g2_beizi_hei")
        {
            closePanel(showOBJ5);
            if (showOBJ5 == null || !showOBJ5.gameObject.activeSelf)
            {
                showOBJ5 = gameSceneManager.instance.showPanel("Event_g2_beizi_hei");
            }
        }
        else if (name == "g1_jbi")
        {
            closePanel(showOBJ6);
            if (showOBJ6 == null || !showOBJ6.gameObject.activeSelf)
            {
                showOBJ6 = gameSceneManager.instance.showPanel("Event_g1_jbi");
            }
        }
        else if (name == "g3_zhi1")
        {
            closePanel(showOBJ7);
            if (showOBJ7 == null || !showOBJ7.gameObject.activeSelf)
            {
                showOBJ7 = gameSceneManager.instance.showPanel("Event_g3_zhi1");
            }
        }
    }

    /// <summary>
    /// Level 3 handler with the same pattern, mapping its names to slots 1 to 6.
    /// </summary>
    private void level3Event(string name)
    {
        if (name == "g1_box")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_g1_box");
            }
        }
        else if (name == "g2_box")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_g2_box");
            }
        }
        else if (name == "g3_mianhua")
        {
            closePanel(showOBJ3);
            if (showOBJ3 == null || !showOBJ3.gameObject.activeSelf)
            {
                showOBJ3 = gameSceneManager.instance.showPanel("Event_g3_mianhua");
            }
        }
        else if (name == "g4_zhen")
        {
            closePanel(showOBJ4);
            if (showOBJ4 == null || !showOBJ4.gameObject.activeSelf)
            {
                showOBJ4 = gameSceneManager.instance.showPanel("Event_g4_zhen");
            }
        }
        else if (name == "g4_zhen1")
        {
            closePanel(showOBJ5);
            if (showOBJ5 == null || !showOBJ5.gameObject.activeSelf)
            {
                showOBJ5 = gameSceneManager.instance.showPanel("Event_g4_zhen1");
            }
        }
        else if (name == "g4_qiu")
        {
            closePanel(showOBJ6);
            if (showOBJ6 == null || !showOBJ6.gameObject.activeSelf)
            {
                showOBJ6 = gameSceneManager.instance.showPanel("Event_g4_qiu");
            }
        }
    }
    /// <summary>
    /// Panel for names containing zhi; in this class, zhi1OBJ is only checked by closePanel.
    /// </summary>
    public GameObject zhiOBJ, zhi1OBJ; //道具指面板

    /// <summary>
    /// Panel slots filled by the event handlers. In this class, showOBJ8 to showOBJ10 and
    /// commonOBJ1 to commonOBJ4 are only read by closePanel.
    /// </summary>
    public GameObject showOBJ1, showOBJ2, showOBJ3, showOBJ4, showOBJ5, showOBJ6, showOBJ7, showOBJ8, showOBJ9, showOBJ10;
    public GameObject commonOBJ1, commonOBJ2, commonOBJ3, commonOBJ4;
    //关闭 除了 
    void closePanel(GameObject selfobj)
    {
        //道具指 panel
        if (zhiOBJ && zhiOBJ.gameObject.activeSelf && selfobj != zhiOBJ)
        {
            // Each tracked panel that exists, is active and is not selfobj triggers one
            // lastPanel(false) call, so two other open panels give two calls. Unity's bool test on
            // an object is false for null or destroyed ones, so empty slots are skipped.
            gameSceneManager.instance.lastPanel(false);
        }
        if (zhi1OBJ && zhi1OBJ.gameObject.activeSelf && selfobj != zhi1OBJ)
        {
            gameSceneManager.instance.lastPanel(false);
        }

        if (showOBJ1 && showOBJ1.gameObject.activeSelf && selfobj != showOBJ1)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ2 && showOBJ2.gameObject.activeSelf && selfobj != showOBJ2)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ3 && showOBJ3.gameObject.activeSelf && selfobj != showOBJ3)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ4 && showOBJ4.gameObject.activeSelf && selfobj != showOBJ4)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ5 && showOBJ5.gameObject.activeSelf && selfobj != showOBJ5)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ6 && showOBJ6.gameObject.activeSelf && selfobj != showOBJ6)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ7 && showOBJ7.gameObject.activeSelf && selfobj != showOBJ7)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ8 && showOBJ8.gameObject.activeSelf && selfobj != showOBJ8)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ9 && showOBJ9.gameObject.activeSelf && selfobj != showOBJ9)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (showOBJ10 && showOBJ10.gameObject.activeSelf && selfobj != showOBJ10)
        {
            gameSceneManager.instance.lastPanel(false);
        }

        if (commonOBJ1 && commonOBJ1.gameObject.activeSelf && selfobj != commonOBJ1)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (commonOBJ2 && commonOBJ2.gameObject.activeSelf && selfobj != commonOBJ2)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (commonOBJ3 && commonOBJ3.gameObject.activeSelf && selfobj != commonOBJ3)
        {
            gameSceneManager.instance.lastPanel(false);
        }
        if (commonOBJ4 && commonOBJ4.gameObject.activeSelf && selfobj != commonOBJ4)
        {
            gameSceneManager.instance.lastPanel(false);
        }
    }

    /// <summary>
    /// Same close-then-open pattern for two names, in slots 1 and 2.
    /// </summary>
    private void doScene8Event(string name)
    {

        if (name == "L3_3_riji")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_riji");
            }
        }
        else if (name == "L3_3_shizijia")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_shizijia");
            }
        }
    }


    /// <summary>
    /// A single name mapped to slot 1.
    /// </summary>
    private void doScene1Event(string name)
    {

        if (name == "L1_1_ruyuanZM")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_ruyuanZM");
            }
        }
    }

    /// <summary>
    /// A single name mapped to slot 1.
    /// </summary>
    private void doScene2Event(string name)
    {
        if (name == "L2_1_tip")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_tip");
            }
        }
    }

    /// <summary>
    /// Two names mapped to slots 1 and 2.
    /// </summary>
    private void doScene7Event(string name)
    {
        if (name == "L3_bolisuip")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_bolisuip");
            }
        }
        else if (name == "L3_kong")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_kong");
            }
        }
    }

    private void doScene3Event(string name)
    {
        if (name == "L2_2_book")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_book");
            }
        }
        else if (name == "L2_2_bingli")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_bingli");
            }
        }
        else if (name == "L2_2_xinfeng")
        {
            // The xinfeng name uses slot 4 rather than 3, so it has its own slot apart from the
            // other two names here.
            closePanel(showOBJ4);
            if (showOBJ4 == null || !showOBJ4.gameObject.activeSelf)
            {
                showOBJ4 = gameSceneManager.instance.showPanel("Event_xinfen");
            }
        }
    }

    private void doScene4Event(string name)
    {
        // Three names mapped to slots 1 to 3 with the same pattern.
        if (name == "L2_guanzi")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_guanzi");
            }
        }
        else if (name == "L2_konggz")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_konggz");
            }
        }
        else if (name == "L2_xinjian")
        {
            closePanel(showOBJ3);
            if (showOBJ3 == null || !showOBJ3.gameObject.activeSelf)
            {
                showOBJ3 = gameSceneManager.instance.showPanel("Event_xinjian");
            }
        }
    }
   
    private void doScene5Event(string name)
    {
        // Matches any name containing L5_suiTie. Like the zhi panel, it sends show on every
        // selection, even when the panel was already open.
        if (name.Contains("L5_suiTie"))
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_tieSui");
            }
            showOBJ1.SendMessage("show");
        }
    }

    private void doScene6Event(string name)
    {
        // Two names in slots 1 and 2, using the same close-then-open pattern.
        if (name == "L6_suipian")
        {
            closePanel(showOBJ1);
            if (showOBJ1 == null || !showOBJ1.gameObject.activeSelf)
            {
                showOBJ1 = gameSceneManager.instance.showPanel("Event_suizhi");
            }
        }
        else if (name== "L6_dianhuahaoma")
        {
            closePanel(showOBJ2);
            if (showOBJ2 == null || !showOBJ2.gameObject.activeSelf)
            {
                showOBJ2 = gameSceneManager.instance.showPanel("Event_dianhuahaoma");
            }
        }
    }

}
