using UnityEngine;

/// <summary>
/// 选关面板: one button per level under "levels" (named 1..3), each with a "lock" image shown
/// while the level is locked. An unlocked level loads, a locked one is bought.
/// </summary>
public class LevelPanel : MonoBehaviour
{
    public static LevelPanel instance;
    const int levelCount = 3;

    Transform levels;
    Transform close_btn;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        levels = transform.Find("levels");
        close_btn = transform.Find("close");
        EventInterface.AddOnEvent(close_btn.gameObject, gameObject, "Click", "onClick");
        for (int i = 1; i <= levelCount; i++)
        {
            EventInterface.AddOnEvent(levels.Find(i + string.Empty).gameObject, gameObject, "Click", "onClick");
        }
        Unlock();
    }

    //刷新锁 (购买解锁后 GameManager.BuylevelUnlock 调用)
    public void Unlock()
    {
        Transform root = transform.Find("levels");
        for (int i = 1; i <= levelCount; i++)
        {
            root.Find(i + "/lock").gameObject.SetActive(GameManager.GetLevelState(i) == 0);
        }
    }

    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (go.transform == close_btn)
        {
            Destroy(gameObject);
            return;
        }
        int level;
        if (go.transform.parent != levels || !int.TryParse(go.name, out level))
        {
            return;
        }
        if (GameManager.GetLevelState(level) == 0)
        {
            GameManager.GetInstance().BuyProduct(PurchaseManager.UnlockName_head + level);
        }
        else
        {
            GameManager.GetInstance().loadLevel(level);
        }
    }
}
