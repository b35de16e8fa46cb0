using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示面板: shows an otherInfo text; a tap anywhere on the panel closes it.
/// </summary>
public class showTipPanel : MonoBehaviour
{
    void Start()
    {
        EventInterface.AddOnEvent(gameObject, gameObject, "Click", "onClick");
    }

    public void showTalk(int id)
    {
        transform.Find("text").GetComponent<Text>().text = otherInfo.getInfo(id);
    }

    public void Click(GameObject go)
    {
        Destroy(gameObject);
    }
}
