/*
 * Each time the object is enabled, checks whether uiManager's item name list holds all five listed
 * names, and only then sets WRText flag 0.
 */
using UnityEngine;
using System.Collections;

public class checkAllPic : MonoBehaviour {

    void OnEnable()
    {
        ArrayList arr = uiManager.instance.itemListName;
        if (arr.Contains("g2_zhi2") && arr.Contains("g2_zhi3") && arr.Contains("g2_zhi4") && arr.Contains("g4_zhi2") && arr.Contains("g5_zhi1"))
        {
            WRText.instance.SetInfo(0);
        }
    }


	// Update is called once per frame
	void Update () {
	
	}
}
