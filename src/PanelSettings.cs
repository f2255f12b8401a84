/*
 * Sizes and places the effects and pad panels against the sprite of MainBackground. Each panel's
 * TweenPosition is set so it starts just outside the background and slides to sit inside its edge.
 * Objects with any other name are left unchanged.
 */
using UnityEngine;

public class PanelSettings : MonoBehaviour 
{
	public GameObject bg;
	// Use this for initialization
	void Start () 
	{
		// Init runs now and again after 0.5 s, presumably to pick up the background size once
		// layout settles; Pad panels get their pads on the first run only.
		Invoke("Init",0.5f);
		Init ();
	}
	void Init()
	{
		Debug.Log ("DubleStart");
		bg = GameObject.Find ("MainBackground");
		if (this.gameObject.name == "RightEffects") 
		{
			gameObject.GetComponent<UIWidget> ().height = bg.GetComponent<UISprite> ().height * 3 / 4;
			gameObject.GetComponent<UIWidget> ().width = bg.GetComponent<UISprite> ().width / 3;
			transform.localPosition = new Vector2 (bg.GetComponent<UISprite> ().width / 2 + gameObject.GetComponent<UIWidget> ().width / 2 + 5, 0);
			GetComponent<TweenPosition> ().from = this.gameObject.transform.localPosition;
			// A background 900 wide gives a panel 300 wide that starts at x = 450 + 150 + 5 = 605
			// and slides to 300, flush with the right edge.
			GetComponent<TweenPosition> ().to = new Vector2 (bg.GetComponent<UISprite> ().width / 2 - gameObject.GetComponent<UIWidget> ().width / 2, 0);
		}

		if (this.gameObject.name == "LeftEffects")
		{
			gameObject.GetComponent<UIWidget> ().height = bg.GetComponent<UISprite> ().height * 3 / 4;
			gameObject.GetComponent<UIWidget> ().width = bg.GetComponent<UISprite> ().width / 3;
			transform.localPosition = new Vector2 (-1 * bg.GetComponent<UISprite> ().width / 2 - gameObject.GetComponent<UIWidget> ().width / 2 - 5, 0);
			GetComponent<TweenPosition> ().from = this.gameObject.transform.localPosition;
			GetComponent<TweenPosition> ().to = new Vector2 (-1 * bg.GetComponent<UISprite> ().width / 2 + gameObject.GetComponent<UIWidget> ().width / 2, 0);
		}
		if ((this.gameObject.name == "Pads1") || (this.gameObject.name == "Pads2") || (this.gameObject.name == "Pads3")) 
		{
			gameObject.GetComponent<UIWidget> ().height = bg.GetComponent<UISprite> ().height/5;
			gameObject.GetComponent<UIWidget> ().width = bg.GetComponent<UISprite> ().width*9/10;
			// Pad panels take a fifth of the height and nine tenths of the width, and slide up
			// from just below the bottom edge.
			transform.localPosition = new Vector2 (0, -1 * bg.GetComponent<UISprite> ().height / 2 - gameObject.GetComponent<UIWidget> ().height / 2);
			GetComponent<TweenPosition> ().from = this.gameObject.transform.localPosition;
			GetComponent<TweenPosition> ().to = new Vector2 (0, -1 * bg.GetComponent<UISprite> ().height / 2 + gameObject.GetComponent<UIWidget> ().height / 2);
			// The true argument makes inactive pads count as well.
			if (GetComponentInChildren<Pad> (true) == null)
				GetComponent<PadCreator> ().PadCreation ();
		}
	}
}
