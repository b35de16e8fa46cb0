/*
 * Shows tip 7, then tips 3, 4 and 5, each started from the previous showTip callback. Only after
 * the last tip does it activate the leave button and fade its Image to full alpha over one second.
 * Clicking the button loads the home scene.
 */
using UnityEngine;
using DG.Tweening;

public class Over4Tip : MonoBehaviour {

    Transform leaveBtn;



    void Start()
    {
        leaveBtn = transform.Find("1");
        NewEventInterface.AddOnEvent(leaveBtn, Click, "onClick");

        GameManager.GetInstance().showTip(7, 2, showTip1);
    }

    void showTip1()
    {
        GameManager.GetInstance().showTip(3, 2, showTip2);
    }

    void showTip2()
    {
        GameManager.GetInstance().showTip(4, 2, showTip3);
    }

    void showTip3()
    {
        GameManager.GetInstance().showTip(5, 2, showbtn);
    }

    void showbtn()
    {
        leaveBtn.gameObject.SetActive(true);
        leaveBtn.GetComponent<UnityEngine.UI.Image>().DOFade(1, 1);        
    }

    void Click(Transform tr)
    {
        if (tr == leaveBtn)
        {
            Application.LoadLevel("home");
        }
    }

}
