/*
 * Shared click handler for deck and utility buttons that picks its behaviour from the GameObject's
 * name. Each instance's isPlaying flag is the toggle state for the play, loop, automix and record
 * buttons. What dopObj1 to dopObj3 must hold depends on the button: playlists and a pad container
 * for presets, two DiskControl decks for automix, and a recorder plus a dialog sprite for
 * recording. Disk actions go through MainControl on root, and DiskControl reads the loop button's
 * isPlaying to decide whether a finished track advances.
 */
using UnityEngine;

public class ButtonsControl : MonoBehaviour
{
    /// <summary>
    /// Toggle state of this button instance; for the loop button, DiskControl.Update skips its
    /// end-of-track handling while this is true.
    /// </summary>
    public bool isPlaying = false;

    public GameObject root;
    public GameObject disk;
    public GameObject dopObj1;
    public GameObject dopObj2;
    public GameObject dopObj3;

    public string off;
    public string on;

    public int presetNum = 1;
    [HideInInspector]
    public int maxPresetNum= 12;

    public void OnClick()
    {
        if (name == "PlayBtn")
        {
            if (!isPlaying)
            {
                isPlaying = true;
                // With no clip on the deck yet, the TrackControl at child 3 → 0 → 0 → 0 under the
                // disk's parent is clicked before PlayDisk is called.
                if (disk.GetComponent<AudioSource>().clip == null)
                {
                    disk.transform.parent.GetChild(3).transform.GetChild(0).transform.GetChild(0).
                        transform.GetChild(0).GetComponent<TrackControl>().OnClick();
                }
                root.GetComponent<MainControl>().PlayDisk(disk, disk.GetComponent<AudioSource>());
                GetComponent<UISprite>().spriteName = off;

                    // Play state is stored per deck: a disk named "RightDisk" writes playStateR,
                    // any other name writes playStateL.
                    if (disk.name == "RightDisk")
                    {
                        PlayerPrefs.SetInt("playStateR", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("playStateL", 1);
                    }
            }
            else
            {
                isPlaying = false;
                root.GetComponent<MainControl>().PauseDisk(disk, disk.GetComponent<AudioSource>());
                GetComponent<UISprite>().spriteName = on;
                if (disk.name == "RightDisk")
                {
                    PlayerPrefs.SetInt("playStateR", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("playStateL", 0);
                }
            }
        }

        if (name == "StopBtn")
        {
            root.GetComponent<MainControl>().StopDisk(disk, disk.GetComponent<AudioSource>());
            // Rewinds the source to the start after StopDisk.
            disk.GetComponent<AudioSource>().time = 0;
            Debug.Log("stopBtn");
        }

        if (name == "PrevBtn")
        {
            root.GetComponent<MainControl>().PrevTrack(disk, disk.GetComponent<DiskControl>().curSong);
            Debug.Log("PrevBtn " + disk.GetComponent<DiskControl>().curSong);
        }

        if (name == "NextBtn")
        {
            root.GetComponent<MainControl>().NextTrack(disk, disk.GetComponent<DiskControl>().curSong);
            Debug.Log("PrevBtn");
        }

        if (name == "LoopBtn")
        {
            if (!isPlaying)
            {
                isPlaying = true;
                // Besides looping the AudioSource, the flag set above stops DiskControl from
                // auto-advancing this deck.
                disk.GetComponent<AudioSource>().loop = true;
                GetComponent<UISprite>().spriteName = on;
            }
            else
            {
                isPlaying = false;
                disk.GetComponent<AudioSource>().loop = false; 
                GetComponent<UISprite>().spriteName = off;
            }
            

            
        }

        if (name == "PresetBtn")
        {
            presetNum++;
            Debug.Log("Num1 = " + presetNum + "/" + maxPresetNum);
            // Wraps after maxPresetNum: with the default 12, a click at 12 goes to 13 and is reset
            // to 1.
            if (presetNum > maxPresetNum)
            {
                presetNum = 1;
            }

            root.GetComponent<SoundPack>().ChangePreset(presetNum);
            // Playlists are rebuilt for the new preset before their names are refreshed.
            dopObj1.GetComponent<Playlist>().UpdatePlaylist();
            dopObj2.GetComponent<Playlist>().UpdatePlaylist();
            dopObj1.GetComponent<Playlist>().UpdateNames();
            dopObj2.GetComponent<Playlist>().UpdateNames();

            foreach (Transform child in dopObj3.transform)
            {
                // Only children whose names end in ")" or "d" count as pads; each needs an
                // AudioSource and a Pad whose padNum indexes SoundPack.padSounds.
                if (child.name.EndsWith(")") || child.name.EndsWith("d"))
                {
                    child.GetComponent<AudioSource>().clip = root.GetComponent<SoundPack>().padSounds[child.GetComponent<Pad>().padNum];
                }

            }
            Debug.Log("PresetBtn");
        }

        if (name == "GetProBtn")
        {
            // Opens an external web page in the system browser.
            Application.OpenURL("http://www.amazon.com/DJ-Mix-Maker-Underground-Music/dp/B00O9OMKRO");
            Debug.Log("GetProBtn");
        }

        if (name == "AutomixBtn")
        {
            if (!isPlaying)
            {
                isPlaying = true;
                // Both decks are switched together; DiskControl.Update then handles track handover
                // and crossfading.
                dopObj1.GetComponent<DiskControl>().enableAutomix = true;
                dopObj2.GetComponent<DiskControl>().enableAutomix = true;
                GetComponent<UISprite>().spriteName = on;
            }
            else
            {
                isPlaying = false;
                dopObj1.GetComponent<DiskControl>().enableAutomix = false;
                dopObj2.GetComponent<DiskControl>().enableAutomix = false;
                GetComponent<UISprite>().spriteName = off;
            }
        }

        if (name == "RecBtn")
        {
            if (!isPlaying)
            {
                isPlaying = true;
                dopObj3.GetComponent<AudioListenerRecorder>().StartRecording();
                GetComponent<UISprite>().spriteName = on;
            }
            else
            {
                isPlaying = false;
                dopObj3.GetComponent<AudioListenerRecorder>().StopRecording();
                // Stopping shows the dopObj2 dialog, which the save and cancel buttons hide again.
                dopObj2.GetComponent<UISprite>().alpha = 1;
                GetComponent<UISprite>().spriteName = off;
            }
        }

        if (name == "SaveBtn")
        {
            GameObject.Find("Saving").GetComponent<UILabel>().alpha = 1;
            // Saves the clip on dopObj1's AudioSource; the "Saving" label is found by name and
            // must exist in the scene.
            dopObj1.GetComponent<SaveWav>().Save(dopObj1.GetComponent<AudioSource>().clip);
            dopObj2.GetComponent<UISprite>().alpha = 0;
        }

        if (name == "CanselBtn")
        {
            dopObj2.GetComponent<UISprite>().alpha = 0;
        }
        
        
        if (name == "SynhBtn")
        {
            // Every deck that is playing is stopped and started again, so with both playing they
            // restart together.
            if (dopObj1.GetComponent<AudioSource>().isPlaying && dopObj2.GetComponent<AudioSource>().isPlaying)
            {
                dopObj1.GetComponent<AudioSource>().Stop();
                dopObj1.GetComponent<AudioSource>().Play();
                dopObj2.GetComponent<AudioSource>().Stop();
                dopObj2.GetComponent<AudioSource>().Play();
            }
            else if (dopObj1.GetComponent<AudioSource>().isPlaying)
            {
                dopObj1.GetComponent<AudioSource>().Stop();
                dopObj1.GetComponent<AudioSource>().Play();
            }
            else if (dopObj2.GetComponent<AudioSource>().isPlaying)
            {
                dopObj2.GetComponent<AudioSource>().Stop();
                dopObj2.GetComponent<AudioSource>().Play();
            }
        }

        if (name == "InfoBtn")
        {
            dopObj1.GetComponent<InfoShow>().InfoStart();
        }
    }

    void Start ()
    {
		
	}

	// Update is called once per frame
	void Update ()
    {
		
	}
}
