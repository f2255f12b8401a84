/*
 * Routes clicks by the button's own GameObject name. Panel buttons slide panels in or out with
 * TweenPosition and close rival panels, add-track buttons open the file dialog on SoundPack, and a
 * few other names show or hide a sprite. The meaning of obj1 to obj7 therefore depends on the
 * name; for panel buttons, obj1 is the panel being slid.
 */
using UnityEngine;

public class OtherButtonControl : MonoBehaviour 
{
	public GameObject obj1;
	public GameObject obj2;
	public GameObject obj3;
	public GameObject obj4;
	public GameObject obj5;
	public GameObject obj6;
	public GameObject obj7;
	/// <summary>
	/// True while this button's panel is slid in. Other buttons read this flag and clear it.
	/// </summary>
	public bool state;

	// Use this for initialization
	void Start () 
	{
		string Name=this.gameObject.name;
		switch(Name)
		{
		case "RightAddTrackBtn":
			break;
		}
	}
	
	public void OnClick () 
	{
		if ((name == "RightPlaylistBtn")||(name == "RightEffectsBtn")||(name == "LeftPlaylistBtn")||(name == "LeftEffectsBtn")||(name == "Pads1Btn")||(name == "Pads2Btn")||(name == "Pads3Btn")) 
		{
			// Toggles this panel: the forward tween slides it in and the reverse tween slides it
			// back out.
			if (!state) 
			{
				state = true;
				obj1.GetComponent<TweenPosition> ().PlayForward ();
			} else 
			{
				state = false;
				obj1.GetComponent<TweenPosition> ().PlayReverse ();			
			}
		}
		if ((name == "RightPlaylistBtn")||(name == "RightEffectsBtn")||(name == "LeftPlaylistBtn")||(name == "LeftEffectsBtn")) 
		{
			// If any of the four side-panel buttons in obj2 to obj5 is open, all four are closed
			// together. Each is closed by clearing its state and reversing its panel's tween.
			if ((obj2.GetComponent<OtherButtonControl> ().state == true)||(obj3.GetComponent<OtherButtonControl> ().state == true)||(obj4.GetComponent<OtherButtonControl> ().state == true)||(obj5.GetComponent<OtherButtonControl> ().state == true)) 
			{
				obj2.GetComponent<OtherButtonControl> ().state = false;
				obj2.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
				obj3.GetComponent<OtherButtonControl> ().state = false;
				obj3.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
				obj4.GetComponent<OtherButtonControl> ().state = false;
				obj4.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
				obj5.GetComponent<OtherButtonControl> ().state = false;
				obj5.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
			}
		}
		if ((name == "Pads1Btn")||(name == "Pads2Btn")||(name == "Pads3Btn")) 
		{
			// Pad buttons close obj6, obj7, obj4 and obj5 in the same way.
			if ((obj6.GetComponent<OtherButtonControl> ().state == true) || (obj7.GetComponent<OtherButtonControl> ().state == true) || (obj4.GetComponent<OtherButtonControl> ().state == true) || (obj5.GetComponent<OtherButtonControl> ().state == true)) 
			{
				obj6.GetComponent<OtherButtonControl> ().state = false;
				obj6.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
				obj7.GetComponent<OtherButtonControl> ().state = false;
				obj7.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
				obj4.GetComponent<OtherButtonControl> ().state = false;
				obj4.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
				obj5.GetComponent<OtherButtonControl> ().state = false;
				obj5.GetComponent<OtherButtonControl> ().obj1.GetComponent<TweenPosition> ().PlayReverse ();
			}
		}
		if ((name == "RightAddTrackBtn") || (name == "LeftAddTrackBtn")) 
		{
			// The pressing button's name is stored before the dialog opens, so it is already set
			// when ShowOpenFileDialog runs.
			obj2.GetComponent<SoundPack> ().namePressedBtn = this.gameObject.name;
			obj2.GetComponent<SoundPack> ().ShowOpenFileDialog ();

		}
		if ((name == "ThirstBonus") || (name == "ThirstBonus (1)")) 
		{
			obj1.GetComponent<UISprite>().alpha=1;

		}
		if (name == "Notification") 
		{
			this.GetComponent<UISprite> ().alpha = 0;
		}
	}
	public void AddObject()
	{
		// obj1 must carry a Playlist and obj2 the MainControl. The track takes the current
		// loadNum, which is then incremented, so the first loaded track is 30 and reads
		// nameLoadTrack[0].
		obj1.GetComponent<Playlist> ().CreateLoadedTrack (obj2.GetComponent<MainControl>().loadNum);
		obj2.GetComponent<MainControl> ().loadNum++;
	}
}
