/*
 * Handles in-app purchases along one of two paths picked in Awake by isChinaPay. The China path
 * fills fixed price and description tables, hands success and failure callbacks ("paySuccess",
 * "payFail") to WX_ZFB_PayManager, and marks the store ready at once. The other path registers
 * every product with Unity IAP and waits for OnInitialized. Both paths grant purchases through
 * paySuccess, which writes PlayerPrefs flags or gold and tells the "GameManager" object through
 * SendMessage. The static initFinish flag gates Buyproduct on the Unity IAP path.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 内购相关代码
/// </summary>
public class PurchaseManager : MonoBehaviour,IStoreListener {
    /// <summary>
    /// Static, so it stays true for the whole process once _initOK has run.
    /// </summary>
    public static bool initFinish = false;
    //无广告
	public const string ADS = "tree_ads";
	//游戏1小贴士    
	public const string TIPS1 = "tree_alltips";
    //游戏2小贴士
    public const string TIPS2 = "tree_tips2";
    //游戏3小贴士
    public const string TIPS3 = "tree_tips3";
    //解锁2,3所有游戏提示
    public const string ALLTIP = "tree_alltips_new";
    //购买金币
	public const string GOLD20 = "tree_coins20";
	//解锁游戏2
	public const string LOCK2 = "tree_unlock2";
	//解锁游戏3
	public const string LOCK3 = "tree_unlock3";

    //支付名称前缀
    public const string payTipName_head = "tree_tips";
    /// <summary>
    /// Shared leading parts of the tip and unlock product ids.
    /// </summary>
    public const string UnlockName_head = "tree_unlock";

    //价钱取得
    public static Dictionary<string, float> productPrice = new Dictionary<string, float>();
    //商品介绍取得
    public static Dictionary<string, string> productBoby = new Dictionary<string, string>();

    //该类唯一单例对象
    private static PurchaseManager Instance;
    //UnityIAp Controll 控制器
    public IStoreController controller;
    //Unity IAP拓展对象
    public IExtensionProvider extensions;

    //中国支付控制类
    private static Dictionary<string, int> cs;
    //中国支付标识，公开
    public bool isChinaPay = true;
	
	//内购单例类
	public static PurchaseManager GetInstance()
	{
		// GetInstance creates the object lazily. AddComponent runs Awake right away, and Awake
		// assigns Instance again. For an instance made here, isChinaPay still holds its
		// initializer value true, so the China branch is taken.
		if(Instance == null){
			GameObject mGameObj = new GameObject();
			mGameObj.name = "PurchaseManager";
			Instance = mGameObj.AddComponent(typeof(PurchaseManager)) as PurchaseManager;
		}
		return Instance; 
	}

    //保存价格，公开
    void initproductPrice_byWX_ZFB(){
        // The dictionaries are static and filled with Add, which throws on a key already present,
        // so this may run only once per process. Prices are plain numbers that GetPrice shows with
        // " 元"; for example ADS gives "3 元".
        productPrice.Add(ADS, 3);
        productPrice.Add(TIPS1, 7);
        productPrice.Add(TIPS2, 7);
        productPrice.Add(TIPS3, 7);
        productPrice.Add(ALLTIP, 18);
        productPrice.Add(GOLD20, 3);
        productPrice.Add(LOCK2, 1);
        productPrice.Add(LOCK3, 1);

        //商品介绍文本
        productBoby.Add(ADS, "去除游戏内广告");
        productBoby.Add(TIPS1, "第1关游戏提示");
        productBoby.Add(TIPS2, "第2关游戏提示");
        productBoby.Add(TIPS3, "第3关游戏提示");
        productBoby.Add(ALLTIP, "所有关卡全部提示");
        productBoby.Add(GOLD20, "金币20个");
        productBoby.Add(LOCK2, "提前解锁第二关");
        productBoby.Add(LOCK3, "提前解锁第三关");
        
    }

	/// <summary>
	/// DontDestroyOnLoad keeps this one manager and its controller alive across scene loads.
	/// </summary>
	void Awake () {
		Instance = this;
		//场景切换时不销毁
		DontDestroyOnLoad (this.gameObject);

        //中国支付
        if (isChinaPay){
            initproductPrice_byWX_ZFB();
            // The success and failure handlers are passed by method name, so renaming paySuccess
            // or payFail needs this line changed too.
            WX_ZFB_PayManager.GetInstance().UsePayManager(this.gameObject, "paySuccess", "payFail");
            _initOK();
        }else{//海外支付

            //初始化商品字典集合    
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            //非消耗品
            builder.AddProduct(PurchaseManager.ADS, ProductType.NonConsumable);
            builder.AddProduct(PurchaseManager.ALLTIP, ProductType.NonConsumable);
            builder.AddProduct(PurchaseManager.TIPS1, ProductType.NonConsumable);
            builder.AddProduct(PurchaseManager.TIPS2, ProductType.NonConsumable);
            builder.AddProduct(PurchaseManager.TIPS3, ProductType.NonConsumable);
            builder.AddProduct(PurchaseManager.LOCK2, ProductType.NonConsumable);
            builder.AddProduct(PurchaseManager.LOCK3, ProductType.NonConsumable);

            //消耗品
            builder.AddProduct(PurchaseManager.GOLD20, ProductType.Consumable);

            //初始化IAP
            UnityPurchasing.Initialize(this, builder);
        }
    }

    //获取某个货品的价格
    public string GetPrice(string productName){
        // On the China path, an id missing from productPrice throws KeyNotFoundException instead
        // of returning a blank.
        if (isChinaPay){
            return productPrice[productName] + " 元";
        }else{
            // This needs controller to have been set by OnInitialized. It makes a linear search by
            // product id and returns the store's localized price string, or an empty string when
            // no product matches.
            foreach (var item in PurchaseManager.GetInstance().controller.products.all){
                if (item.definition.id == productName){
                    return item.metadata.localizedPriceString + "";
                }
            }
            return string.Empty;
        }
    }
	
	//执行购买
	public void Buyproduct(string productName)
	{
        print(productName);
        if (isChinaPay)
        {
            // The China path opens the payment panel without checking initFinish. The waiting
            // overlay is closed first because the panel takes over from here.
            GameObject.Find("GameManager").SendMessage("closeWaiting");
            GameObject go = PanelManager.GetInstance().LoadOther("Prefabs/public/WX_ZFB_payPanel", GameObject.Find("Canvas_ui/Root").transform);
            go.GetComponent<WX_ZFB_payPanel>().SetpayItem(productName);
            return;
        }
        // If Unity IAP never initialized, for example after OnInitializeFailed, every purchase
        // ends here with a "Store not ready" message.
        if (!initFinish)
        {
            GameManager.GetInstance().showMessage("Failed", "Store not ready");
            GameObject.Find("GameManager").SendMessage("closeWaiting");
            return;
        }
        // On Android the id is lowercased before the purchase starts; all ids declared above are
        // already lowercase.
        if(Application.platform == RuntimePlatform.Android){
            productName = productName.ToLower();
        }
        //执行购买
        controller.InitiatePurchase(productName);
    }

    /// <summary>
    /// Sets both readiness flags and tells the home panel only if one exists; a home panel opened
    /// later has to read GameManager.storeInitOk itself.
    /// </summary>
    private void _initOK()
    {
        initFinish = true;
        GameManager.storeInitOk = true;
        if (homePanel.instance != null)
        {
            homePanel.instance.storeIsInitOk();
        }
    }



    /////////////////////////////////////////////////////////中国支付///////////////////////////////////////
    //支付失败
    public void payFail(string info){
        //提示购买失败
        GameObject.Find("GameManager").SendMessage("Failed");
        // info is the text passed in by the payment callback and is shown as it is.
        GameManager.GetInstance().showMessage("提示", info);
    }





    /////////////////////////////////////////////////////////海外支付///////////////////////////////////////
    //初始化完成
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        //初始化完成
        _initOK();
        // _initOK runs before controller and extensions are stored, so anything it triggers
        // synchronously still sees the previous controller value.
        this.controller = controller;
        this.extensions = extensions;
    }


    //购买成功
    public void paySuccess(string productID)
    {
        // Shared by both payment paths. An id that matches no case is silently ignored.
        // Non-consumables set a PlayerPrefs flag that other code reads; gold and unlocks also
        // notify GameManager.
        switch (productID)
        {
            case PurchaseManager.TIPS1:

                PlayerPrefs.SetInt("allTips1", 1);
                // "Buyhelp" is sent only when no home panel instance exists; from the home panel
                // only the flag is saved.
                if (homePanel.instance == null)
                {
                    GameObject.Find("GameManager").SendMessage("Buyhelp");
                }
                break;
            case PurchaseManager.TIPS2:

                PlayerPrefs.SetInt("allTips2", 1);
                if (homePanel.instance == null)
                {
                    GameObject.Find("GameManager").SendMessage("Buyhelp");
                }
                break;
            case PurchaseManager.TIPS3:

                PlayerPrefs.SetInt("allTips3", 1);
                if (homePanel.instance == null)
                {
                    GameObject.Find("GameManager").SendMessage("Buyhelp");
                }
                break;
            case PurchaseManager.ALLTIP:

                PlayerPrefs.SetInt("allTip", 1);
                if (homePanel.instance == null)
                {
                    GameObject.Find("GameManager").SendMessage("Buyhelp");
                }
                break;
            case PurchaseManager.ADS:
                PlayerPrefs.SetInt("ads", 1);
                GameObject.Find("GameManager").SendMessage("RestoreAds");
                break;
            case PurchaseManager.GOLD20:
                // GOLD20 is the only consumable, so it is the only purchase that changes a count
                // rather than setting a flag.
                GameManager.GetInstance().setGoldCount(20);
                break;
            case PurchaseManager.LOCK2:
                PlayerPrefs.SetInt("levelUnlock2", 1);
                //打开下一关卡	
                GameObject.Find("GameManager").SendMessage("BuylevelUnlock");
                break;
            case PurchaseManager.LOCK3:
                PlayerPrefs.SetInt("levelUnlock3", 1);
                //打开下一关卡	
                GameObject.Find("GameManager").SendMessage("BuylevelUnlock");
                break;
        }
    }

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
		//关闭等待界面并销毁
		GameObject.Find ("GameManager").SendMessage ("closeWaiting");
        // The reward is granted before Complete is returned, and Complete tells Unity IAP that the
        // purchase needs no further processing.
        paySuccess(e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    //购买失败
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
		// The failure reason is ignored; GameManager gets the same "Failed" message as on the
		// China path.
		GameObject.Find ("GameManager").SendMessage ("Failed");
    }

	//初始化失败
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs: initFinish stays false, so Buyproduct keeps reporting that the store is not
        // ready.
        Debug.Log("Initialize Faild");
    }

    //恢复购买，弃用
    public void Restore()
    {
        // Only closes the waiting overlay when the store is not ready; once initialized, this
        // method does nothing.
        if (!initFinish){
			GameObject.Find ("GameManager").SendMessage ("closeWaiting");
            return;
        }
    }
}
