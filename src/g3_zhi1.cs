/*
 * On every enable, shows child "2" instead of child "1" when three saved progress values read from
 * SQLManager are all greater than zero, and then saves another progress value as 1. Otherwise
 * child "1" is shown. The stored values must be boxed ints for the casts to succeed.
 */
using UnityEngine;

public class g3_zhi1 : MonoBehaviour {

    void OnEnable()
    {
        object state1 = SQLManager.GetInstance().GetOverGuiZi(2, 2, 2);
        object state2 = SQLManager.GetInstance().GetOverGuiZi(2, 4, 5);
        object state3 = SQLManager.GetInstance().GetOverGuiZi(2, 3, 6);
        if ((int)state1 > 0 && (int)state2 > 0 && (int)state3 > 0)
        {
            transform.Find("2").gameObject.SetActive(true);
            transform.Find("1").gameObject.SetActive(false);
            SQLManager.GetInstance().SaveOverGuiZi(2, 4, 15,1);
        }
        else
        {
            transform.Find("1").gameObject.SetActive(true);
            transform.Find("2").gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update () {
		
	}
}
