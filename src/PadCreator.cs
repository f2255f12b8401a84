/*
 * Fills a pad panel with ten pads in a row, each taking its clip from SoundPack.padSounds starting
 * at offset numPads.
 */
using UnityEngine;

public class PadCreator : MonoBehaviour 
{
	public int numPads;
	public GameObject padPref;
	public void PadCreation () 
	{
		for (int i = 0; i < 10; i++) 
		{
			GameObject pad = Instantiate (padPref);
			pad.transform.parent = this.gameObject.transform;
			pad.transform.localScale = Vector2.one;
			pad.GetComponent<UISprite> ().width = gameObject.GetComponent<UIWidget> ().width / 10;
			pad.GetComponent<UISprite> ().height = gameObject.GetComponent<UIWidget> ().height * 2 / 3;
			// Sizes use integer arithmetic: a panel 800 wide gives pads 80 wide at x = 80*i - 350,
			// running from -350 to 370.
			pad.transform.localPosition = new Vector2 (pad.GetComponent<UISprite> ().width * i - gameObject.GetComponent<UIWidget> ().width / 2 + gameObject.GetComponent<UIWidget> ().width / 16, 0);
			pad.GetComponent<AudioSource> ().clip = GameObject.Find ("UI Root").GetComponent<SoundPack> ().padSounds [i + numPads];
			pad.GetComponent<Pad> ().padNum = i + numPads;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
