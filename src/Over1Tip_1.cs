/*
 * Calls showTip with 10 and 3 on start, passing no follow-up callback, so nothing runs after it.
 */
using UnityEngine;
using DG.Tweening;

public class Over1Tip_1 : MonoBehaviour {

    void Start()
    {
        GameManager.GetInstance().showTip(10, 3, null);
    }


}
