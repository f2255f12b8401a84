/*
 * Runs the two decks. PlayDisk, PauseDisk and StopDisk switch a deck's AudioSource, its
 * DiskControl flag, its play button sprite and two PlayerPrefs flags together. NextTrack and
 * PrevTrack pick the neighbouring track and hand it either to PlayDisk or to a playlist row.
 * Bundled songs are interleaved in SoundPack.songs, right deck on even indices and left on odd, so
 * a step of two stays on one deck. Loaded tracks are numbered from 30 and found by scanning the
 * deck's playlist rows. A deck's parent holds its play button under child 2 and its playlist grid
 * under child 3, child 0, child 0.
 */
using UnityEngine;

public class MainControl : MonoBehaviour 
{
	public GameObject needle;

	public int currentPlay;
	/// <summary>
	/// Number for the next loaded track. AddObject uses it and then increments it, and NextTrack
	/// scans up to and including it.
	/// </summary>
	public int loadNum=30;
	public void PlayDisk(GameObject disk,AudioSource container)
	{
		container.Play();
		disk.GetComponent<DiskControl>().isPlaying=true;
		// The deck's button shows its off sprite while playing; PauseDisk and StopDisk put back
		// the on sprite.
		disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<UISprite>().spriteName= disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().off;
		disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().isPlaying=true;
		// Any disk not named RightDisk writes the left-deck keys.
		if(disk.name=="RightDisk")
		{
			PlayerPrefs.SetInt("playingStateR", 1);
			PlayerPrefs.SetInt("playStateR", 1);
		}
		else
		{
			PlayerPrefs.SetInt("playingStateL", 1);
			PlayerPrefs.SetInt("playStateL", 1);
		}
	}
	public void PauseDisk(GameObject disk,AudioSource container)
	{
		container.Pause();
		disk.GetComponent<DiskControl>().isPlaying=false;
		disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<UISprite>().spriteName= disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().on;
		disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().isPlaying=false;
		if(disk.name=="RightDisk")
		{
			PlayerPrefs.SetInt("playingStateR", 0);
			PlayerPrefs.SetInt("playStateR", 0);
		}
		else
		{
			PlayerPrefs.SetInt("playingStateL", 0);
			PlayerPrefs.SetInt("playStateL", 0);
		}
	}
	public void StopDisk(GameObject disk,AudioSource container)
	{
		container.Stop();
		disk.GetComponent<DiskControl>().isPlaying=false;
		// Only a stop puts the disk's rotation back to zero; a pause leaves it where it is.
		disk.transform.localRotation=Quaternion.Euler(new Vector3(0f,0f,0f));
		disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<UISprite>().spriteName= disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().on;
		disk.transform.parent.GetChild(2).transform.GetChild(0).GetComponent<ButtonsControl>().isPlaying=false;
		if(disk.name=="RightDisk")
		{
			PlayerPrefs.SetInt("playingStateR", 0);
			PlayerPrefs.SetInt("playStateR", 0);
		}
		else
		{
			PlayerPrefs.SetInt("playingStateL", 0);
			PlayerPrefs.SetInt("playStateL", 0);
		}
	}
	public void NextTrack(GameObject disk,int curSong)
	{
		Debug.Log("Next Track-" + curSong);
		
		// Values below 29 are bundled indices. From 29 up, the else branch adds one and searches
		// for a loaded track from there.
		if (curSong < 29) 
		{
			// With 20 songs, the right deck at 18 gives 20 and wraps to 0, and the left at 19
			// gives 21 and wraps to 1, unless loaded rows exist.
			curSong = curSong + 2;
			// More rows than songs.Length/2 means loaded tracks exist. The row at index
			// songs.Length/2 is the first after the bundled rows, and its number minus one makes
			// the else branch play that track.
			if ((curSong == GetComponent<SoundPack> ().songs.Length)&&(GameObject.Find("RightPlaylist").transform.GetChild(0).transform.GetChild(0).transform.childCount > GetComponent<SoundPack> ().songs.Length/2)) 
			{
				int spareTrackNum = GameObject.Find ("RightPlaylist").transform.GetChild (0).transform.GetChild (0).transform.GetChild (GetComponent<SoundPack> ().songs.Length/2).GetComponent<TrackControl> ().numTrack;
				NextTrack (disk, spareTrackNum - 1);
				return;
			}
			if (curSong == GetComponent<SoundPack> ().songs.Length) 
			{
				curSong = 0;
			}
			if ((curSong == GetComponent<SoundPack> ().songs.Length + 1)&&(GameObject.Find("LeftPlaylist").transform.GetChild(0).transform.GetChild(0).transform.childCount > GetComponent<SoundPack> ().songs.Length/2)) 
			{
				int spareTrackNum = GameObject.Find ("LeftPlaylist").transform.GetChild (0).transform.GetChild (0).transform.GetChild (GetComponent<SoundPack> ().songs.Length/2).GetComponent<TrackControl> ().numTrack;
				NextTrack (disk, spareTrackNum - 1);
				return;
			}
			if (curSong == GetComponent<SoundPack> ().songs.Length + 1)
			{
				curSong = 1;
			}
			disk.GetComponent<AudioSource> ().clip = GetComponent<SoundPack>().songs[curSong];
			Debug.Log ("usual");
			disk.GetComponent<AudioSource>().time=0;
			PlayDisk(disk, disk.GetComponent<AudioSource>());
		} 
		else 
		{
			curSong++;
			// Numbers not in this deck's playlist are skipped, so the first match is this deck's
			// next loaded track.
			for (; curSong < loadNum+1; curSong++)
			{
				foreach(Transform child in disk.transform.parent.transform.GetChild(3).transform.GetChild(0).transform.GetChild(0).transform)
				{
					if(child.GetComponent<TrackControl>().numTrack == curSong)
					{
						// OnClick is called twice on the matching row, and the return skips the
						// bookkeeping below.
						child.GetComponent<TrackControl>().OnClick ();
						child.GetComponent<TrackControl>().OnClick ();
						return;
					}
				}
			}
			// When there is no later loaded track, -2 + 2 = 0 restarts the right deck and -1 + 2 =
			// 1 restarts the left.
			if (disk.transform.parent.transform.GetChild (3).name == "RightPlaylist") 
			{
				NextTrack (disk, -2);
			}
			else 
			{
				NextTrack (disk, -1);
			}
				return;
		}

		disk.GetComponent<DiskControl> ().curSong = curSong;
		currentPlay = curSong;
		foreach (Transform child in disk.transform.parent.transform.GetChild (3).transform.GetChild (0).transform.GetChild (0).transform) 
		{
			// A bundled row matches when numTrack*2 + leftOrRight equals the index, so left row 3
			// matches 7; a loaded row matches its own number above 29. The match is tinted with
			// state false, and every other row goes white with state true.
			if((child.GetComponent<TrackControl>().numTrack*2+child.GetComponent<TrackControl>().leftOrRight == currentPlay)||((child.GetComponent<TrackControl>().numTrack == currentPlay)&&(currentPlay>29)))
			{
				child.GetComponent<UISprite>().color=new Color(0,0.8f,1);
				child.GetComponent<TrackControl>().state=false;
			}
			else 
			{
				child.GetComponent<UISprite>().color=new Color(1,1,1);
				child.GetComponent<TrackControl>().state=true;
			}
		}
	}
	public void PrevTrack(GameObject disk,int curSong)
	{
		Debug.Log ("Prev Track " + curSong);
		// Steps back by two. A result of -2 or -1 means the right or left deck ran off its front.
		if (curSong < 30) 
		{
			curSong = curSong - 2;
			if (curSong == -2 && (GameObject.Find("RightPlaylist").transform.GetChild(0).transform.GetChild(0).transform.childCount > GetComponent<SoundPack> ().songs.Length/2)) 
			{
				// Takes the last row's track and plays it through NextTrack, which adds the one
				// back.
				int spareTrackNum = GameObject.Find ("RightPlaylist").transform.GetChild (0).transform.GetChild (0).transform.GetChild (GameObject.Find ("RightPlaylist").transform.GetChild (0).transform.GetChild (0).transform.childCount-1).GetComponent<TrackControl> ().numTrack;
				NextTrack (disk, spareTrackNum - 1);
				return;
			}

			if (curSong == -2) 
			{
				// With no added tracks, wrap to the last right-deck song, at songs.Length - 2.
				curSong = GetComponent<SoundPack> ().songs.Length - 2;
			}
			if (curSong == -1 && (GameObject.Find("LeftPlaylist").transform.GetChild(0).transform.GetChild(0).transform.childCount > GetComponent<SoundPack> ().songs.Length/2)) 
			{
				int spareTrackNum = GameObject.Find ("LeftPlaylist").transform.GetChild (0).transform.GetChild (0).transform.GetChild (GameObject.Find ("LeftPlaylist").transform.GetChild (0).transform.GetChild (0).transform.childCount-1).GetComponent<TrackControl> ().numTrack;
				NextTrack (disk, spareTrackNum - 1);
				return;
			}
			if (curSong == -1) 
			{
				// With 20 songs, the left deck at 1 gives -1 and wraps to 19.
				curSong = GetComponent<SoundPack>().songs.Length-1;
			}
			Debug.Log ("num = " + curSong + " = " + GetComponent<SoundPack>().songs.Length);
			disk.GetComponent<AudioSource> ().clip = GetComponent<SoundPack> ().songs [curSong];
			PlayDisk (disk, disk.GetComponent<AudioSource> ());
		} 
		else 
		{
			curSong--;
			// Stepping back from the first added track returns to the last bundled song of this
			// deck, songs.Length + isLeft - 2, which NextTrack reaches from 2 below it.
			if (curSong == disk.transform.parent.transform.GetChild (3).transform.GetChild (0).transform.GetChild (0).transform.GetChild (GetComponent<SoundPack> ().songs.Length / 2).GetComponent<TrackControl> ().numTrack-1) 
			{
				NextTrack(disk, GetComponent<SoundPack>().songs.Length+disk.GetComponent<DiskControl>().isLeft-4);
				return;
			}
			// Scans down through numbers above 29 for this deck's previous loaded track, using the
			// same double OnClick and early return as NextTrack.
			for (; curSong > 29; curSong--) 
			{
				foreach (Transform child in disk.transform.parent.transform.GetChild (3).transform.GetChild (0).transform.GetChild (0).transform) {
					if (child.GetComponent<TrackControl> ().numTrack == curSong) 
					{
						child.GetComponent<TrackControl> ().OnClick ();
						child.GetComponent<TrackControl> ().OnClick ();
						return;
					}
				}
			}
		
			// Runs only when that scan finds no match.
			Resources.UnloadUnusedAssets ();
		}
		disk.GetComponent<DiskControl> ().curSong = curSong;
		currentPlay = curSong;
		foreach (Transform child in disk.transform.parent.transform.GetChild (3).transform.GetChild (0).transform.GetChild (0).transform) {
			if ((child.GetComponent<TrackControl> ().numTrack * 2 + child.GetComponent<TrackControl> ().leftOrRight == currentPlay)||((child.GetComponent<TrackControl> ().numTrack == currentPlay)&&(currentPlay>29))) {
				child.GetComponent<UISprite> ().color = new Color (0, 0.8f, 1);
				child.GetComponent<TrackControl> ().state = false;
			} else {
				child.GetComponent<UISprite> ().color = new Color (1, 1, 1);
				child.GetComponent<TrackControl> ().state = true;
			}
		}
	}
}
