using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择面板: shows a biaobaiTalk text with its options (the children of "options", in
/// order); a tap on an option closes the panel and calls back with that option's index.
/// </summary>
public class readSeleInfoPanel : MonoBehaviour
{
    public delegate void seleOverCallback(int index);

    seleOverCallback overCB;

    void Start()
    {
        Transform options = transform.Find("options");
        for (int i = 0; i < options.childCount; i++)
        {
            EventInterface.AddOnEvent(options.GetChild(i).gameObject, gameObject, "Click", "onClick");
        }
    }

    public void showTalk(int id, seleOverCallback cb)
    {
        overCB = cb;
        transform.Find("text").GetComponent<Text>().text = biaobaiTalk.getInfo(id);
    }

    public void Click(GameObject go)
    {
        // 选项的序号 = 它在 options 下的位置
        Transform options = transform.Find("options");
        int index = -1;
        for (int i = 0; i < options.childCount; i++)
        {
            if (options.GetChild(i) == go.transform)
            {
                index = i;
            }
        }
        if (index < 0)
        {
            return;
        }
        Destroy(gameObject);
        if (overCB != null)
        {
            seleOverCallback cb = overCB;
            overCB = null;
            cb(index);
        }
    }
}
