/*
 * Bridges Unity to the Android activity for WeChat and Alipay payments and for an update check.
 * The singleton survives scene loads. Awake asks the activity for the app version, and
 * onReqGetVersion parses the reply and starts a coroutine that downloads a version file and may
 * open an update panel. Callers register a target object and its method names with UsePayManager.
 * BuyProduct records the product ID and calls into the activity, and the PayResult methods relay
 * outcomes to the target through SendMessage. Each time the app regains focus, the activity is
 * asked for an order query.
 */
using UnityEngine;
using System;
public class WX_ZFB_PayManager : MonoBehaviour
{

    private  static WX_ZFB_PayManager Instance;
    private GameObject CallBOBJ;
    public int Version;
    public int NewVersion;
    public string updataURL;
    private string CbSuccessMethod;
    private string CbFailMethod;
    private bool test;
    private string payProductID = string.Empty;

    /// <summary>
    /// When no instance exists, a new GameObject is created with this component; Awake runs during
    /// AddComponent, sets Instance and keeps the object across scenes.
    /// </summary>
    public static WX_ZFB_PayManager GetInstance()
    {
        if(Instance == null)
        {
            GameObject go = new GameObject();
            go.name = "WX_ZFB_PayManager";
            Instance = go.AddComponent(typeof(WX_ZFB_PayManager)) as WX_ZFB_PayManager;
        }
        return Instance;
    }

    /// <summary>
    /// Must be called before a purchase: while CallBOBJ is null, both success and failure results
    /// are dropped.
    /// </summary>
    public void UsePayManager(GameObject cbOBJ, string successMethod, string FailMethod)
    {
        this.CallBOBJ = cbOBJ;
        this.CbSuccessMethod = successMethod;
        this.CbFailMethod = FailMethod;
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        getVersion();
    }
    
    void checkVersion()
    {
        StartCoroutine(UploadConfig());
    }

    System.Collections.IEnumerator UploadConfig()
    {
        // The timestamp makes request URLs made in different seconds differ from each other.
        string random = DateTime.Now.ToString("yyyymmddhhmmss");

        // The base address comes from GameManager's static updataURL, not from this class's
        // updataURL field, which is only filled from the reply.
        WWW www = new WWW(GameManager.updataURL + "/" + GameManager.GameID + ".txt?v=" + random);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            print(www.error);
        }
        else
        {
            //返回数据如下 [最新版本号 / n / 新版本下载地址]
            string[] s = www.text.Split('\n');

            // The reply must have at least two lines, the first an integer; for example, a first
            // line of 12 sets NewVersion to 12, and with Version 11 the update panel is loaded. A
            // non-integer first line makes int.Parse throw and ends the coroutine.
            NewVersion = int.Parse(s[0]);
            updataURL = s[1];

            if (NewVersion > Version)
            {
                // Needs an object at Canvas_ui/Root in the current scene.
                PanelManager.GetInstance().LoadOther("Prefabs/public/upDataPanel", GameObject.Find("Canvas_ui/Root").transform);
            }

        }
    }

    //得到程序的版本号
    private void getVersion()
    {
        // Nothing is returned here; Version is set only when onReqGetVersion is called with the
        // value.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("getVersion");
    }

    //得到程序的版本号回调
    public void onReqGetVersion(string Version)
    {
        // A version string that does not parse is caught by the empty catch, so no update check
        // starts.
        try
        {
            this.Version = Int32.Parse(Version);

            checkVersion();
        }
        catch
        { }
    }


    //购买商品，productID是内购名称，type为WX使用微信支付，ZFB使用支付宝
    public void BuyProduct(string type, string productID, float price,string boby = "")
    {
        payProductID = productID;

        // With test on, every purchase is charged 0.01 whatever price was passed.
        if (test)
        {
            price = 0.01f;
        }

        // A type other than "WX" or "ZFB" does nothing, although payProductID has already been
        // overwritten.
        if (type == "WX")
        {
            _PayWX(productID, price);
        }
        else if (type == "ZFB")
        {
            _PayZFB(productID, price, boby);
        }

    }

    string GetProductBoby(string productID)
    {
        switch(productID)
        {
            case "XX":
                return "超级大礼包";
            default:
                return productID;
        }    
    }

    public void PayFail(string info)
    {
        if (CallBOBJ != null)
        {
            CallBOBJ.SendMessage(CbFailMethod, info);
        }
    }


    void _PayWX(string productID, float price)
    {
        string body = GetProductBoby(productID);
        // WeChat receives the price in hundredths as a string: a price of 6 becomes "600".
        float priceCent = price * 100;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("getPayWeiXin", body, priceCent + string.Empty);

    }

    public void PayResult_WX(string info)
    {
        // Only these three result strings are handled; any other value is ignored.
        if (info == "SUCCESS")
        {
            print(payProductID + "  购买成功！");
            if (CallBOBJ != null)
            {
                // The target receives the product ID saved by the latest BuyProduct call, not an
                // ID carried in the result.
                CallBOBJ.SendMessage(CbSuccessMethod, payProductID);
            }            
        }
        else if (info == "NOTPAY")
        {
            PayFail("支付被取消");
        }
        else if (info == "PAYERROR")
        {
            PayFail("支付失败");
        }
    }

    void _PayZFB(string productID, float price,string productBoby)
    {
        if (productBoby == string.Empty)
        {
            productBoby = productID;
        }

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call<string>("Alipay", productBoby, productID, price + string.Empty);
    }

    /// <summary>
    /// Every Alipay result, whatever its content, goes to the success method with the raw info
    /// string.
    /// </summary>
    public void PayResult_ZFB(string info)
    {
        if (CallBOBJ != null)
        {
            CallBOBJ.SendMessage(CbSuccessMethod, info);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Losing focus does nothing; each time focus returns, the activity's reqOrderQuery is called.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            return;
        }

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("reqOrderQuery");
    }


    public void printLog(string log)
    {
        print(log);
    }
}
