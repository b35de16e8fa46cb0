using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 定时提示面板: shows an otherInfo text for showTime seconds, then hides and calls back.
/// GameManager keeps reusing this object (tipPanelOBJ), so closing only hides it; the Over*Tip
/// screens chain their tips from the callback, which shows it again at once.
/// </summary>
public class showTipPanel_new : MonoBehaviour
{
    public delegate void OverCallback();

    public void showTalk(int id, float showTime, OverCallback cb)
    {
        // 先显示, 协程才能在它上面运行
        gameObject.SetActive(true);
        StopAllCoroutines();
        transform.Find("text").GetComponent<Text>().text = otherInfo.getInfo(id);
        StartCoroutine(closeLater(showTime, cb));
    }

    IEnumerator closeLater(float showTime, OverCallback cb)
    {
        yield return new WaitForSeconds(showTime);
        gameObject.SetActive(false);
        if (cb != null)
        {
            cb();
        }
        // 回调没有再显示它（链的最后一条）就销毁，tipPanelOBJ 随之为空，showTip(id) 可再加载 tipPanel
        if (!gameObject.activeSelf)
        {
            Destroy(gameObject);
        }
    }
}
