/*
 * Initializes Appodeal for ad type 2, then shows that type whenever timer counts down to zero and
 * restarts it from timerdef.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

public class ADV : MonoBehaviour {
	void Start() {
		Appodeal.initialize("YOUR_APPODEAL_APP_KEY", 2);
	}

	public float timer;
	public float timerdef;

	void Update() {
		if (timer > 0) {
			timer -= Time.deltaTime;
		}
		if(timer <= 0) {
			Appodeal.show(2);
			timer		= timerdef;
		}
	}

	public void showADV() {
		Appodeal.show(2);
	}
}
