using UnityEngine;

public class testRead : MonoBehaviour {


	// Use this for initialization
	void Start () {

        // Prints an empty string if otherInfo has not loaded the table yet.
        print(otherInfo.getInfo(1));

	

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
