using UnityEngine;

public class Settings : MonoBehaviour {

	bool press;
	public UIButton ExitCollider;
	public UISprite PanelSet;

	/// <summary>
	/// Every click alternately shows and hides the settings panel.
	/// </summary>
	void OnClick () {
		if (!press){
			PanelSet.alpha = 1;
			press = true;
		} else {
			PanelSet.alpha = 0;
			press = false;
		}
	}

	// Use this for initialization
	void Start () {
		// Tapping the exit area toggles the panel the same way.
		EventDelegate.Add(ExitCollider.onClick, OnClick);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
