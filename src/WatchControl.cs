/*
 * Turns PlayerPrefs flags into UI actions on every frame. For each key the code checks, a value of
 * 1 is first reset to 0 and then acted on. Each of the play, next and previous keys for the left
 * and right decks, and the sync key, calls its button's ButtonsControl.OnClick. The crossfade keys
 * move the slider. Because the flag is cleared before acting, each raised flag produces exactly
 * one action.
 */
using UnityEngine;

public class WatchControl : MonoBehaviour {

	public GameObject playBtnL;
	public GameObject nextBtnL;
	public GameObject prevBtnL;
	
	public GameObject playBtnR;
	public GameObject nextBtnR;
	public GameObject prevBtnR;

	public GameObject synhBtn;

	public GameObject crossFade;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (PlayerPrefs.GetInt("playL") == 1){
			PlayerPrefs.SetInt("playL", 0);
			playBtnL.GetComponent<ButtonsControl>().OnClick();
		}
		if (PlayerPrefs.GetInt("nextL") == 1){
			PlayerPrefs.SetInt("nextL", 0);
			nextBtnL.GetComponent<ButtonsControl>().OnClick();
		}
		if (PlayerPrefs.GetInt("prevL") == 1){
			PlayerPrefs.SetInt("prevL", 0);
			prevBtnL.GetComponent<ButtonsControl>().OnClick();
		}


		if (PlayerPrefs.GetInt("playR") == 1){
			PlayerPrefs.SetInt("playR", 0);
			playBtnR.GetComponent<ButtonsControl>().OnClick();
		}
		if (PlayerPrefs.GetInt("nextR") == 1){
			PlayerPrefs.SetInt("nextR", 0);
			nextBtnR.GetComponent<ButtonsControl>().OnClick();
		}
		if (PlayerPrefs.GetInt("prevR") == 1){
			PlayerPrefs.SetInt("prevR", 0);
			prevBtnR.GetComponent<ButtonsControl>().OnClick();
		}

		if (PlayerPrefs.GetInt("synh") == 1){
			PlayerPrefs.SetInt("synh", 0);
			synhBtn.GetComponent<ButtonsControl>().OnClick();
		}

		if (PlayerPrefs.GetInt("crossPlus") == 1){
			PlayerPrefs.SetInt("crossPlus", 0);
			// Each crossPlus or crossMinus flag moves the crossfade slider by 0.1.
			crossFade.GetComponent<UISlider>().value += 0.1f;
		}
		if (PlayerPrefs.GetInt("crossMinus") == 1){
			PlayerPrefs.SetInt("crossMinus", 0);
			crossFade.GetComponent<UISlider>().value -= 0.1f;
		}

	}
}
