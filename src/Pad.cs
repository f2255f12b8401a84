/*
 * A sample pad. A tap plays its clip once, holding it past 0.8 s turns it into a loop, and a
 * further press stops the loop; the sprite shows off, pressed or loop.
 */
using UnityEngine;

public class Pad : MonoBehaviour {
	private float timer;
	private bool statePress;
	private bool stateLoop;
	public int padNum;
	public string off = "Pad";
	public string on = "Pad pressed";
	public string loop = "Pad loop";


	void OnPress(bool pressed)
	{
		timer = 0;
		if (pressed) 
		{
			if (!stateLoop) 
			{
				statePress = true;
				timer = Time.time;
				GetComponent<AudioSource> ().Stop ();
				GetComponent<AudioSource> ().loop = false;
				GetComponent<AudioSource> ().PlayOneShot (GetComponent<AudioSource> ().clip);
				GetComponent<UISprite> ().spriteName = on;//"Pad pressed";
			} 
			else 
			{
				stateLoop = false;
				GetComponent<AudioSource> ().Stop ();
				GetComponent<UISprite> ().spriteName = off;//"Pad";
			}
		} 
		else 
		{
			statePress = false;
			Invoke ("OffPad", 0.2f);

		}

	}
	void LoopPad()
	{
		if (stateLoop) 
		{
			GetComponent<AudioSource> ().loop = true;
			GetComponent<AudioSource> ().Play ();
		}
	}
	void OffPad()
	{
		if (!stateLoop) 
		{
			GetComponent<UISprite> ().spriteName = off;//"Pad";
		}
	}

	void Update () {
		if (Time.time - timer > 0.8f) 
		{
			if (statePress) 
			{
				stateLoop = true;
				// Clears statePress, so this switch to loop mode fires only once per hold.
				OnPress (false);
				GetComponent<UISprite>().spriteName = loop;//"Pad loop";
				// The one-shot began about 0.8 s ago, so for a 3 s clip LoopPad starts looping
				// about 2.2 s later.
				Invoke ("LoopPad", GetComponent<AudioSource> ().clip.length - 0.8f);
			}

		}
	}
}
