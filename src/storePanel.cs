/*
 * Sets up the shop panel's four buttons. Start finds each child by name, fills the labels of the
 * three product buttons with localized text, and registers every button with EventInterface so
 * that a press reaches Click. Click plays the button sound, then matches the pressed object's
 * transform against the cached ones. Each product button only passes the request on to
 * GameManager, and close destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店面板 (storePanel, shopPanel): 20 coins, the current level's hints, all levels' hints; each row
/// only asks for the product, the payment's answer grants it.
/// </summary>
public class storePanel : MonoBehaviour
{
    Transform gold_btn;
    Transform curLevel_btn;
    Transform allLevel_btn;
    Transform close_btn;

    /// <summary>
    /// Each child named here must exist, and the first three need a Text child. Find returns null
    /// for a missing name, so the line that uses it throws.
    /// </summary>
    void Start()
    {
        gold_btn = transform.Find("gold");
        curLevel_btn = transform.Find("curLevel");
        allLevel_btn = transform.Find("allLevel");
        close_btn = transform.Find("close");
        gold_btn.Find("Text").GetComponent<Text>().text = langChange.GetstoreDetil1();
        curLevel_btn.Find("Text").GetComponent<Text>().text = langChange.GetstoreDetil_curLevel();
        allLevel_btn.Find("Text").GetComponent<Text>().text = langChange.GetstoreDetil2();
        EventInterface.AddOnEvent(gold_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(curLevel_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(allLevel_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(close_btn.gameObject, gameObject, "Click", "onClick");
    }

    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Transforms are compared by reference. An object that matches none of the four buttons
        // falls through every branch, and only the sound plays.
        Transform t = go.transform;
        if (t == gold_btn)
        {
            GameManager.GetInstance().BuyProduct(PurchaseManager.GOLD20);
        }
        else if (t == curLevel_btn)
        {
            GameManager.GetInstance().buyHelp();
        }
        else if (t == allLevel_btn)
        {
            GameManager.GetInstance().buyAllHelp();
        }
        else if (t == close_btn)
        {
            Destroy(gameObject);
        }
    }
}
