/*
 * Calls showTip with 9 and 2 on start, passing no follow-up callback, so nothing runs after it.
 */
using UnityEngine;
using DG.Tweening;

public class Over3Tip_1 : MonoBehaviour {

    void Start()
    {
        GameManager.GetInstance().showTip(9, 2, null);
    }


}
