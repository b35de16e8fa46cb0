using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话面板: shows a homeTalk text; a tap closes it and calls the callback.
/// </summary>
public class readMessagePanel : MonoBehaviour
{
    public delegate void talkOverCallback();

    talkOverCallback overCB;

    void Start()
    {
        EventInterface.AddOnEvent(gameObject, gameObject, "Click", "onClick");
    }

    public void showTalk(int id, talkOverCallback cb)
    {
        overCB = cb;
        transform.Find("text").GetComponent<Text>().text = homeTalk.getInfo(id);
    }

    public void Click(GameObject go)
    {
        close();
        if (overCB != null)
        {
            talkOverCallback cb = overCB;
            overCB = null;
            cb();
        }
    }

    //关闭, 不回调
    public void close()
    {
        Destroy(gameObject);
    }
}
