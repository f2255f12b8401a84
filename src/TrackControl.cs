/*
 * Handles taps on one playlist row for either the left or the right deck, chosen by leftOrRight.
 * Start finds that deck's disk, its playlist scroll view and the UI root. OnClick works in two
 * passes: the first tap on an unselected row loads its audio, highlights the row through
 * SwitchActiv and calls OnClick again, and that second pass starts playback by calling the
 * ButtonsControl under the disk's parent. Rows numbered below 30 use built-in songs from
 * SoundPack. Higher numbers load a file from SoundPack.pathLoadTrack and wait for the load to
 * finish.
 */
using UnityEngine;

public class TrackControl : MonoBehaviour {

	public int numTrack;
	GameObject root;
	GameObject disk;
	/// <summary>
	/// state true means this row is not the selected one; false marks the selected row, which
	/// SwitchActiv sets.
	/// </summary>
	public int leftOrRight;//1 - left; 2 - right

	public bool state = true;

	void Start () {

		if (leftOrRight == 1) {
						disk = GameObject.Find("LeftDisk");
						GetComponent<UIDragScrollView>().scrollView = GameObject.Find("LeftPlaylist").transform.GetChild(0).GetComponent<UIScrollView>();
				} else {
						disk = GameObject.Find("RightDisk");
						GetComponent<UIDragScrollView>().scrollView = GameObject.Find("RightPlaylist").transform.GetChild(0).GetComponent<UIScrollView>();
				}
		root = GameObject.Find ("UI Root");

		GetComponentInChildren<UILabel>().depth = 7;

	}

	/// <summary>
	/// Polls SoundPack.isLoaded every 0.2 s through Invoke, then sets curSong and starts playback
	/// on this deck's ButtonsControl.
	/// </summary>
	public void CallForClick(){

		if ( root.GetComponent<SoundPack> ().isLoaded ) {
			state=true;
			disk.GetComponent<DiskControl>().curSong = numTrack;
			// isPlaying is cleared first so that the following OnClick starts playback.
			disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().isPlaying = false;
			disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().OnClick();
		} else {
			Invoke("CallForClick", 0.2f);
		}
	}

	public void OnClick(){

		Debug.Log ("Track Control-" + numTrack);
		if (numTrack < 30) {
			if (!state) {
			    state = true;
				disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().isPlaying = false;
				disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().OnClick();
			} else {
				state=false;
				// Built-in songs are interleaved by deck: numTrack 3 on the left (1) gives index
				// 7, and on the right (2) it gives 8.
				disk.GetComponent<AudioSource>().clip = root.GetComponent<SoundPack>().songs[numTrack*2+leftOrRight];
				disk.GetComponent<DiskControl>().curSong = numTrack*2 + leftOrRight;
				// SwitchActiv leaves state false, so the recursive OnClick takes the playback
				// branch.
				SwitchActiv();
				OnClick();
			}
		} else {
			if(!state){
				CallForClick();
			}else{
				state=false;
				// File rows are offset by 30, so row 32 reads pathLoadTrack[2].
				Debug.Log(root.GetComponent<SoundPack>().pathLoadTrack[numTrack-30]);
				Debug.Log ("Track Control path-" + root.GetComponent<SoundPack>().pathLoadTrack[numTrack-30]);
				root.GetComponent<SoundPack>().AddTrack(root.GetComponent<SoundPack>().pathLoadTrack[numTrack-30], disk);

				Resources.UnloadUnusedAssets ();
				SwitchActiv();
				OnClick();
			}
		}
	}

	/// <summary>
	/// Resets every row in this deck's playlist grid to white with state true, this row included,
	/// and then marks only this row cyan and selected.
	/// </summary>
	void SwitchActiv() {
		foreach (Transform child in disk.transform.parent.GetChild(3).transform.GetChild(0).transform.GetChild(0).transform) {
			child.GetComponent<UISprite>().color = new Color(1,1,1);
			child.GetComponent<TrackControl>().state = true;
		}

		GetComponent<UISprite>().color = new Color(0,0.8f,1);
		GetComponent<TrackControl>().state = false;

		Debug.Log ("yes");
	}
}
