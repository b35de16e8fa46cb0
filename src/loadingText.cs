using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class loadingText : MonoBehaviour {

    Text tt;

	// Use this for initialization
	void Start () {

        tt = transform.GetComponent<Text>();

        over();
	}

    void over()
    {
        tt.text = string.Empty;

        tt.DOText(".....",1).OnKill(over);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
