using UnityEngine;
using System.Collections;

/// <summary>
/// loading 场景的脚本: after a moment goes home (cur_level 122, set by the in-game home button)
/// or on to the game scene.
/// </summary>
public class loadingManager : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(loadNext());
    }

    IEnumerator loadNext()
    {
        yield return new WaitForSeconds(1f);
        if (GameManager.cur_level == 122)
        {
            Application.LoadLevel("home");
        }
        else
        {
            Application.LoadLevel("game");
        }
    }
}
