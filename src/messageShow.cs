using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息框: GameManager.showMessage fills the title and the message; the close button destroys it.
/// </summary>
public class messageShow : MonoBehaviour
{
    public Text title;
    public Text message;
    public GameObject closeObj;

    void Start()
    {
        EventInterface.AddOnEvent(closeObj, gameObject, "Click", "onClick");
    }

    public void showMessage(string titleText, string info)
    {
        title.text = titleText;
        message.text = info;
    }

    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (go == closeObj)
        {
            Destroy(gameObject);
        }
    }
}
