using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class loadingText : MonoBehaviour {

    Text dots;

	// Use this for initialization
	void Start () {

        dots = transform.GetComponent<Text>();

        playDots();
	}

    void playDots()
    {
        dots.text = string.Empty;

        // Types five dots over one second. When the tween ends and is killed, OnKill clears the
        // text and starts again, looping indefinitely.
        dots.DOText(".....",1).OnKill(playDots);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
