/*
 * Shows an AMEvents interstitial ad whenever this object is pressed down.
 */
using UnityEngine;

public class button_showInterstitial : MonoBehaviour {
	void Start () {
	}

	void Update () {
	}
	void OnPress(bool isPressed) {
		if(isPressed)
			AMEvents.Ad.Interstitial.ShowInterstitial();
		else 
			isPressed = !isPressed;
	}
}
