using UnityEngine;

/// <summary>
/// 成就面板: children 0..6, each with an "on" image shown when that flag of MyData.txt is set.
/// </summary>
public class CJPanel : MonoBehaviour
{
    Transform close_btn;

    void Start()
    {
        for (int i = 0; i < 7; i++)
        {
            transform.Find(i + "/on").gameObject.SetActive(WRText.instance.GetInfo(i));
        }
        close_btn = transform.Find("close");
        EventInterface.AddOnEvent(close_btn.gameObject, gameObject, "Click", "onClick");
    }

    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (go.transform == close_btn)
        {
            Destroy(gameObject);
        }
    }
}
