using UnityEngine;

public class StartUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs once at startup; the key is set before the id is read and printed.
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY_HERE");
		print ("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
