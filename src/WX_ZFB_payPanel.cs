/*
 * SetpayItem stores the product name and fills both texts from PurchaseManager. Start wires all
 * three buttons through EventInterface to send Click. Click passes WX or ZFB to WX_ZFB_PayManager
 * with the product's price and body text, then destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 微信/支付宝支付面板: shows the product's text and price; WX or ZFB starts the payment and
/// closes the panel; the close button only closes it.
/// </summary>
public class WX_ZFB_payPanel : MonoBehaviour
{
    public Text bobyText;
    public Text priceText;
    public Transform WX_btn;
    public Transform ZFB_btn;
    public Transform close_btn;

    /// <summary>
    /// This stays empty until SetpayItem runs, and pay looks it up in productPrice and productBoby,
    /// so SetpayItem has to run before any WX or ZFB click.
    /// </summary>
    string productName = string.Empty;

    void Start()
    {
        EventInterface.AddOnEvent(WX_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(ZFB_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(close_btn.gameObject, gameObject, "Click", "onClick");
    }

    public void SetpayItem(string name)
    {
        productName = name;
        bobyText.text = PurchaseManager.productBoby[name];
        priceText.text = PurchaseManager.GetInstance().GetPrice(name);
    }

    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Transform t = go.transform;
        if (t == WX_btn)
        {
            pay("WX");
        }
        else if (t == ZFB_btn)
        {
            pay("ZFB");
        }
        // This runs for every routed click, after the payment call when WX or ZFB was tapped.
        Destroy(gameObject);
    }

    void pay(string type)
    {
        WX_ZFB_PayManager.GetInstance().BuyProduct(type, productName, PurchaseManager.productPrice[productName], PurchaseManager.productBoby[productName]);
    }
}
