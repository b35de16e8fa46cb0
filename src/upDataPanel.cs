using UnityEngine;

/// <summary>
/// 更新面板: ok opens the new version's address (WX_ZFB_PayManager.updataURL) and closes; close
/// only closes.
/// </summary>
public class upDataPanel : MonoBehaviour
{
    Transform ok_btn;
    Transform close_btn;

    void Start()
    {
        ok_btn = transform.Find("ok");
        close_btn = transform.Find("close");
        EventInterface.AddOnEvent(ok_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(close_btn.gameObject, gameObject, "Click", "onClick");
    }

    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (go.transform == ok_btn)
        {
            Application.OpenURL(WX_ZFB_PayManager.GetInstance().updataURL);
        }
        Destroy(gameObject);
    }
}
