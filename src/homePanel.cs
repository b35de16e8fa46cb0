/*
 * Drives the home screen. Start touches the ad, purchase, game and panel singletons, finds most
 * buttons under "root", routes their clicks to Click, and starts the background music and the
 * remote config request. Click plays a button sound, matches the pressed transform against the
 * button fields in order, and then opens a panel, starts a purchase or calls GameManager. The
 * static isOpen flag is set only from the downloaded config, and upDataGold refreshes the gold
 * label; other code can reach it through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class homePanel : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this panel has started.
    /// </summary>
    public static homePanel instance;
    /// <summary>
    /// start_btn, removeAd_btn, reBuy_btn, MoreGame_btn, dianZan_btn, root and text1 are never
    /// looked up here and must be assigned in the Inspector. The other buttons are overwritten by
    /// Find in Start.
    /// </summary>
    public Transform start_btn;
    public Transform removeAd_btn;
    public Transform reBuy_btn;
    public Transform MoreGame_btn;
    public Transform dianZan_btn;
    public Transform root;
    public Transform voice_btn;
    public Transform about_btn;
    public Transform shop_Btn;
    public Transform jieshao_btn;
    public Transform addGold_btn;
    public Transform DS_btn;
    public Transform reData_btn;
    public Transform feaceBook_btn;
    public Transform wb_btn;
    public Text text1;
    public Text text2;


    public Text goldText;



    /// <summary>
    /// Static, so its value outlives this panel; it becomes true only after a config response with
    /// state 1 and comment 1.
    /// </summary>
    public static bool isOpen = false;
    void Start()
    {
        instance = this;
        ad_script.GetInstance().RequestInter();//预加载插页广告
        ad_SQL.GetInstance();
		GameManager.GetInstance();
        // Level 1 is unlocked each time this panel starts.
        GameManager.UnlockLevel(1);
        PanelManager.GetInstance();
        voice_btn = transform.Find("root/voice_btn");
        shop_Btn = transform.Find("root/Store_btn");
        jieshao_btn = transform.Find("root/about_btn");
        addGold_btn = transform.Find("root/Gold/add");
        goldText =transform.Find("root/Gold/Text").GetComponent<Text>();
        about_btn = transform.Find("root/about_btn");
        DS_btn = transform.Find("root/sport_btn");
        reData_btn = transform.Find("root/reData_btn");
        DS_btn.Find("Text").GetComponent<Text>().text = otherInfo.getInfo(24);

        feaceBook_btn = transform.Find("root/feaceBook_btn");
        wb_btn = transform.Find("root/wb_btn");

        // Each registration routes the button's onClick to the method named Click on this
        // GameObject.
        EventInterface.AddOnEvent(reData_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(start_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(removeAd_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(reBuy_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(MoreGame_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(dianZan_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(voice_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(shop_Btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(jieshao_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(addGold_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(about_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(DS_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(feaceBook_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(wb_btn.gameObject, gameObject, "Click", "onClick");
        PurchaseManager.GetInstance();
        // If the store finished initialising before this panel started, the remove-ads button is
        // shown now; otherwise the public storeIsInitOk can show it later.
        if (GameManager.storeInitOk)
        {
            storeIsInitOk();
        }

        // Only non-Chinese system languages replace text1, so Chinese devices keep the label
        // already set on the text component.
        switch (Application.systemLanguage.ToString())
        {
            case "ChineseSimplified":
            case "Chinese":
            case "ChineseTraditional":
                break;
            default:
                text1.text = "Restore purchase";
                break;
        }

        StartCoroutine(playMainMusic());
        StartCoroutine(UploadConfig());
        upDataGold();
        // This runs after the store step, so a player with ads removed never sees the remove-ads
        // button, even when the store is ready.
        if (ad_script.GetInstance().noAds())
        {
            removeAd_btn.gameObject.SetActive(false);
        }
    }
    public void upDataGold()
    {
        goldText.text = GameManager.GetInstance().getGoldCount() + string.Empty;
    }
    /// <summary>
    /// Reads a comma-separated inventory list and passes each non-empty entry to uiManager, so
    /// doubled or trailing commas add nothing.
    /// </summary>
    void initInventory()
    {
        string allInventory = GameInfoDataManager.GetInstance().GetAllDontDestoryInventory();
        print(allInventory);
        string[] arr = allInventory.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] != string.Empty)
            {
                uiManager.instance.initAddItem(arr[i]);
            }
        }
    }
    /// <summary>
    /// Delays the main music by one second after Start.
    /// </summary>
    IEnumerator playMainMusic()
    {
        yield return new WaitForSeconds(1f);
        audioManager.GetInstance().PlayMainMuisc("music/mainMusic");
    }
    public void show()
    {
        root.gameObject.SetActive(true);
    }
    public void hied()
    {
        root.gameObject.SetActive(false);
    }
    public void storeIsInitOk()
    {
        removeAd_btn.gameObject.SetActive(true);
    }
    private IEnumerator UploadConfig()
    {
        yield return new WaitForSeconds(0.1f);
        // The request includes GameManager.GameID, and the coroutine waits on the WWW object until
        // it finishes.
        WWW www = new WWW("http://config.example/getgameinfo.php?gameid=" + GameManager.GameID);
        yield return www;
        // A failed request forces isOpen to false. A successful one sets it to true only when
        // state and comment are both 1, and otherwise leaves it unchanged.
        if (string.IsNullOrEmpty(www.error) == false)
        {
            print(www.error);
            isOpen = false;
        }
        else
        {
            print(www.text);
            cofigInfo info = cofigInfo.CreateFromJSON(www.text);
            print(info.state);
            print(info.comment);
            if (info.state == 1 && info.comment == 1)
            {
                isOpen = true;
            }
        }
    }
    /// <summary>
    /// Opens the more-games panel only when the callback reports success.
    /// </summary>
    void callbc(bool isOk)
    {
        if (isOk)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/moreGamePanel", transform);
        }
    }
    void OnDestroy()
    {
    }
    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Branches are tested in order and the first matching transform wins; the shop and
        // add-gold buttons share one branch.
        if (go.transform == start_btn)
        {
            PanelManager.GetInstance().LoadOther("home/LevelPanel", transform);
        }
        else if (go.transform == removeAd_btn)
        {
            PurchaseManager.GetInstance().Buyproduct("tree_ads");
        }
        else if (go.transform == MoreGame_btn)
        {
            GameManager.GetInstance().moGame();
        }
        else if (go.transform == dianZan_btn)
        {
            GameManager.GetInstance().goToPJ();
        }
        else if (go.transform == reBuy_btn)
        {
            GameManager.GetInstance().showStore();
        }
        else if (go.transform == voice_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/voicePanel", transform);
        }
        else if (go.transform == about_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/aboutPanel", transform);
        }
        else if (go.transform == shop_Btn || go.transform == addGold_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/shopPanel", transform);
        }
        else if (go.transform == jieshao_btn)
        {
            PlayerPrefs.DeleteAll();
        }
        else if (go.transform == DS_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/DSPanel", transform);
        }
        else if (go.transform == reData_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/reData", transform);
        }
        else if (go.transform == feaceBook_btn)
        {
            Application.OpenURL("https://www.facebook.com/examplestudio/");
        }
        else if (go.transform == wb_btn)
        {
            GameManager.GetInstance().goToWB();
        }
    }
}
/// <summary>
/// Response shape for the config request. JsonUtility fills fields by matching name, and a field
/// absent from the JSON stays 0, which keeps isOpen from being set.
/// </summary>
public class cofigInfo
{
    public int state;
    public int comment;
    public static cofigInfo CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<cofigInfo>(jsonString);
    }
}
