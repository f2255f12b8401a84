/*
 * One turntable deck: it plays its AudioSource, spins the platter, moves a progress needle, turns
 * drags into scratching and writes pitch and effect values to an audio mixer. Start hooks the
 * crossfader so every change recomputes this deck's volume through CrossFadeVol. Update moves to
 * the next track near the end, or in automix mode starts anotherDisk at 70% and fades the
 * crossfader over the last 30%; while pressed it turns vertical drags into seeks and pitch
 * changes. OnPress starts and ends a scratch, and FixedUpdate spins the platter and calls
 * NeedleMove while the deck plays unpressed.
 */
using UnityEngine.Audio;
using UnityEngine;

public class DiskControl : MonoBehaviour
{
    public GameObject root;
    public GameObject loopBtn;
    public GameObject anotherDisk;
    public GameObject crossFade;

    /// <summary>
    /// Index of the current track, passed to MainControl.NextTrack and PrevTrack and halved by
    /// NeedleMove to count this deck's finished songs.
    /// </summary>
    public int curSong = 0;

    public bool isPlaying = false;

    bool isPressed = false;
    /// <summary>
    /// Pointer position at the press and after each frame with vertical movement; scratch direction
    /// is measured against it.
    /// </summary>
    Vector3 mousePos;
    /// <summary>
    /// Accumulated platter angle in degrees around Z.
    /// </summary>
    float povorot;
    float moveFactor;
    public AudioMixerGroup mixer;
    public GameObject needle;
    /// <summary>
    /// Per-deck factor that scales each crossfader step in ChangeCrossFade and sets the needle's
    /// turning direction.
    /// </summary>
    public float leftOrRight;
    /// <summary>
    /// 1 for the left deck, 0 for the right; also the offset into SoundPack.songs, so a deck with 0
    /// reads the even entries and a deck with 1 the odd ones.
    /// </summary>
    public int isLeft;

    public bool enableAutomix = false;

    /// <summary>
    /// Set when a rewind on the first track reaches the start, so OnPress(false) does not resume
    /// playback; cleared on every pressed Update frame.
    /// </summary>
    public bool stateOfMooveBack = false;

    /// <summary>
    /// Needle base angle, chosen in Start from the background's aspect ratio.
    /// </summary>
    public float iPadOrIPhone;

    /// <summary>
    /// Automix handover flag: the deck holding it starts the other deck's next track once past 70%,
    /// then passes the flag over.
    /// </summary>
    public bool stateKostil = true;

    void Start ()
    {
        // The CrossFadeVol setter ignores the assigned value and reads the slider itself, so the
        // assignment only serves as the trigger.
        EventDelegate.Add(crossFade.gameObject.GetComponent<UISlider>().onChange, () =>
        {
            CrossFadeVol = crossFade.gameObject.GetComponent<UISlider>().value;
        });

        GameObject a = GameObject.Find("MainBackground");

        // An aspect ratio above 1.7 gives 5 (1920x1080 is about 1.78), strictly between 1.4 and
        // 1.7 gives 0, and anything else gives -5, including exactly 1.4 or 1.7 and 1024x768 at
        // about 1.33.
        if ((float)a.GetComponent<UISprite>().width / (float)a.GetComponent<UISprite>().height > 1.7)
        {           
            iPadOrIPhone = 5;            
        }
        else if ((float)a.GetComponent<UISprite>().width / (float)a.GetComponent<UISprite>().height > 1.4f && (float)a.GetComponent<UISprite>().width / (float)a.GetComponent<UISprite>().height < 1.7f)
        {
            iPadOrIPhone = 0;            
        }
        else
        {
            iPadOrIPhone = -5;
        }

        Debug.Log((float)a.GetComponent<UISprite>().width / (float)a.GetComponent<UISprite>().height);

        Debug.Log("widht" + Screen.width);
    }

    void ChangeCrossFade()
    {
        // Called repeatedly during automix; 100 calls move the slider by leftOrRight in total.
        crossFade.GetComponent<UISlider>().value += leftOrRight * 0.01f;
    }

    void Update ()
    {
        if (GetComponent<AudioSource>().clip != null)
        {
            // Auto-advance and automix are both skipped while the loop button's toggle is on.
            if (!loopBtn.GetComponent<ButtonsControl>().isPlaying)
            {
                //for switching to automix
                if (!enableAutomix)
                {
                    // Past 99% of the clip the deck moves on by itself; the CancelInvoke below
                    // runs every frame here and stops any crossfade still running from automix.
                    if (GetComponent<AudioSource>().time / GetComponent<AudioSource>().clip.length > 0.99f)
                    {
                        root.GetComponent<MainControl>().NextTrack(this.gameObject, curSong);
                        Debug.Log("next");
                    }
                    CancelInvoke();
                }
                else
                {
                    // Past 70%, this deck hands the flag to the other deck, starts that deck's
                    // next track and steps the crossfader every length × 0.3 / 100 seconds, so the
                    // 100 steps span the remaining 30%: a 200 s clip steps every 0.6 s for 60 s.
                    if (stateKostil && GetComponent<AudioSource>().time / GetComponent<AudioSource>().clip.length > 0.7f)
                    {
                        stateKostil = false;
                        anotherDisk.GetComponent<DiskControl>().stateKostil = true;

                        root.GetComponent<MainControl>().NextTrack(anotherDisk, anotherDisk.GetComponent<DiskControl>().curSong);
                        InvokeRepeating("ChangeCrossFade", 0, GetComponent<AudioSource>().clip.length * 0.3f / 100);
                    }

                    // At the end in automix the deck pauses instead of advancing and stops its
                    // crossfade, because the other deck was already started at 70%.
                    if (GetComponent<AudioSource>().time / GetComponent<AudioSource>().clip.length > 0.99f)
                    {
                        root.GetComponent<MainControl>().PauseDisk(this.gameObject, GetComponent<AudioSource>());
                        CancelInvoke();
                    }
                }

            }
        }




        // Scratching: each frame compares the pointer's height with mousePos. Movement one way
        // seeks 0.1 s forward at pitch 1.5 and turns the platter -5°. The other way seeks 0.1 s
        // back at pitch 0.2 and turns +5°. No movement pauses at pitch 1. Which way counts as
        // forward depends on the pointer's side of a screen-width threshold.
        if (isPressed)
        {
            stateOfMooveBack = false;
            Debug.Log("x " + mousePos.x + "x " + gameObject.transform.position.x);


            // Left deck: the split sits at 18.5% of the screen width, 185 px on a 1000 px screen.
            // Right of it, dragging down is forward; left of it, dragging up is.
            if (isLeft == 1)
            {
                if (mousePos.x > Screen.width * 0.185f)
                {
                    if (mousePos.y - Input.mousePosition.y > 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 1.5f);
                            // Forward seeking stops 0.2 s before the end and switches to the next
                            // track instead.
                            if (GetComponent<AudioSource>().time < GetComponent<AudioSource>().clip.length - 0.2f)
                            {
                                GetComponent<AudioSource>().time += 0.1f;
                            }
                            else
                            {
                                root.GetComponent<MainControl>().NextTrack(this.gameObject, curSong);
                            }
                        }
                        povorot -= 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else if (mousePos.y - Input.mousePosition.y < 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 0.2f);
                            // On this deck a rewind stops once time is 0.1 s or less and never
                            // goes to the previous track.
                            if (GetComponent<AudioSource>().time > 0.1f)
                            {
                                GetComponent<AudioSource>().time -= 0.1f;
                            }

                        }
                        povorot += 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else
                    {
                        if (isPlaying)
                        {
                            mixer.audioMixer.SetFloat("Pitch", 1);
                            GetComponent<AudioSource>().Pause();
                        }
                    }
                }

                // This check uses mousePos after the block above may have changed it, so both
                // blocks can run in one frame; a pointer exactly at the threshold matches neither.
                if (mousePos.x < Screen.width * 0.185f)
                {
                    if (mousePos.y - Input.mousePosition.y < 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 1.5f);
                            if (GetComponent<AudioSource>().time < GetComponent<AudioSource>().clip.length - 0.2f)
                            {
                                GetComponent<AudioSource>().time += 0.1f;
                            }
                            else
                            {
                                root.GetComponent<MainControl>().NextTrack(this.gameObject, curSong);
                            }
                        }
                        povorot -= 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else if (mousePos.y - Input.mousePosition.y > 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 0.2f);
                            if (GetComponent<AudioSource>().time > 0.1f)
                            {
                                GetComponent<AudioSource>().time -= 0.1f;
                            }

                        }
                        povorot += 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else
                    {
                        if (isPlaying)
                        {
                            mixer.audioMixer.SetFloat("Pitch", 1);
                            GetComponent<AudioSource>().Pause();
                        }
                    }
                }
            }



            // Right deck: the same scheme, with the split at 81.6% of the screen width.
            if (isLeft == 0)
            {
                if (mousePos.x > Screen.width * 0.816f)
                {
                    if (mousePos.y - Input.mousePosition.y > 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 1.5f);
                            if (GetComponent<AudioSource>().time < GetComponent<AudioSource>().clip.length - 0.2f)
                            {
                                GetComponent<AudioSource>().time += 0.1f;
                            }
                            else
                            {
                                root.GetComponent<MainControl>().NextTrack(this.gameObject, curSong);
                            }

                        }
                        povorot -= 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else if (mousePos.y - Input.mousePosition.y < 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 0.2f);
                            if (GetComponent<AudioSource>().time > 0.2f)
                            {
                                GetComponent<AudioSource>().time -= 0.1f;
                            }
                            else
                            {
                                // Rewinding past the start jumps to the end of the previous track,
                                // just before the 99% mark where Update moves on. On the first
                                // track the press is released and stateOfMooveBack keeps OnPress
                                // from starting playback again.
                                if (curSong > 0)
                                {
                                    root.GetComponent<MainControl>().PrevTrack(this.gameObject, curSong);
                                    GetComponent<AudioSource>().time = GetComponent<AudioSource>().clip.length * 0.99f - 0.05f;
                                }
                                else
                                {
                                    stateOfMooveBack = true;
                                    OnPress(false);
                                }
                            }

                        }
                        povorot += 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else
                    {
                        if (isPlaying)
                        {
                            mixer.audioMixer.SetFloat("Pitch", 1);
                            GetComponent<AudioSource>().Pause();
                        }
                    }
                }

                if (mousePos.x < Screen.width * 0.816f)
                {
                    if (mousePos.y - Input.mousePosition.y < 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 1.5f);
                            if (GetComponent<AudioSource>().time < GetComponent<AudioSource>().clip.length - 0.2f)
                            {
                                GetComponent<AudioSource>().time += 0.1f;
                            }
                            else
                            {
                                root.GetComponent<MainControl>().NextTrack(this.gameObject, curSong);
                            }

                        }
                        povorot -= 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else if (mousePos.y - Input.mousePosition.y > 0)
                    {
                        mousePos = Input.mousePosition;
                        if (isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                            mixer.audioMixer.SetFloat("Pitch", 0.2f);
                            if (GetComponent<AudioSource>().time > 0.2f)
                            {
                                GetComponent<AudioSource>().time -= 0.1f;
                            }
                            else
                            {
                                // Same rewind-past-start handling as on the other side of this
                                // deck.
                                if (curSong > 0)
                                {
                                    root.GetComponent<MainControl>().PrevTrack(this.gameObject, curSong);
                                    GetComponent<AudioSource>().time = GetComponent<AudioSource>().clip.length * 0.99f - 0.05f;
                                }
                                else
                                {
                                    stateOfMooveBack = true;
                                    OnPress(false);
                                }
                            }

                        }
                        povorot += 5;
                        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                    }
                    else
                    {
                        if (isPlaying)
                        {
                            mixer.audioMixer.SetFloat("Pitch", 1);
                            GetComponent<AudioSource>().Pause();
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Receives true at press and false at release; Update also calls it with false when a rewind
    /// reaches the first track's start.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            isPressed = true;
            mousePos = Input.mousePosition;
        }
        else
        {
            isPressed = false;
            // Release restores normal pitch and resumes playback if the deck is playing, unless a
            // rewind has just reached the start of the first track.
            mixer.audioMixer.SetFloat("Pitch", 1);
            if (isPlaying && !stateOfMooveBack)
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }

    void FixedUpdate()
    {
        if (!isPressed)
        {
            if (isPlaying)
            {
                // Spins 1.5° per physics step while playing and not held.
                povorot -= 1.5f;
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, povorot));
                NeedleMove();
            }
        }
    }

    /// <summary>
    /// The needle shows this deck's progress through its whole track list, mapped onto 0 to 15
    /// degrees.
    /// </summary>
    void NeedleMove()
    {
        float allTimes = 0;

        // Total length is this deck's songs.Length / 2 built-in songs plus the durations of all
        // loaded tracks.
        for (int i = 0; i < root.GetComponent<SoundPack>().songs.Length / 2; i++)
        {
            allTimes += root.GetComponent<SoundPack>().songs[2 * i + isLeft].length;
        }

        if (root.GetComponent<SoundPack>().pathLoadTrack.Count > 0)
        {
            for (int j = 0; j < root.GetComponent<SoundPack>().pathLoadTrack.Count; j++)
            {
                allTimes += root.GetComponent<SoundPack>().durationLoadTrack[j];
            }
        }

        float curTimes = 0;

        // With loaded tracks present and curSong past the built-in list, elapsed time is every
        // built-in song of this deck plus all loaded tracks but the last; otherwise it is this
        // deck's first curSong / 2 songs, using integer division.
        if (root.GetComponent<SoundPack>().pathLoadTrack.Count > 0 && curSong > root.GetComponent<SoundPack>().songs.Length)
        {
            for (int i = 0; i < root.GetComponent<SoundPack>().songs.Length / 2; i++)
            {
                curTimes += root.GetComponent<SoundPack>().songs[2 * i + isLeft].length;
            }

            for (int j = 0; j < root.GetComponent<SoundPack>().pathLoadTrack.Count - 1; j++)
            {
                curTimes += root.GetComponent<SoundPack>().durationLoadTrack[j];
            }
        }
        else
        {
            for (int k = 1; k < (curSong / 2) + 1; k++)
            {
                curTimes += root.GetComponent<SoundPack>().songs[2 * (k - 1) + isLeft].length;
            }
        }

        curTimes += GetComponent<AudioSource>().time;

        
        // Example: deck songs of 100 and 200 s, none loaded, curSong 2 and 50 s played give 150 /
        // 300 × 15 = 7.5; with leftOrRight 1 and a base of 5 the needle turns to -5 + 7.5 = 2.5°.
        // A zero total gives NaN or infinity, which fails the check below, so the needle does not
        // move.
        moveFactor = 15 * (curTimes / allTimes);

       if (moveFactor < 15)
        {
            needle.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (leftOrRight - (2 * leftOrRight)) * iPadOrIPhone + leftOrRight * moveFactor));
        }
    }

    /// <summary>
    /// Pitch, Low, Mid and High receive twice the slider value, so 0.5 becomes 1, while Flange,
    /// Echo and Distor pass it unchanged; the mixer must expose parameters with these names.
    /// </summary>
    public void PitchEffect(float value)
    {
        Debug.Log("Pitch = " + value);
        mixer.audioMixer.SetFloat("Pitch", value * 2);
    }

    public void FlangerEffect(float value)
    {
        mixer.audioMixer.SetFloat("Flange", value);
    }

    public void EchoEffect(float value)
    {
        mixer.audioMixer.SetFloat("Echo", value);
    }

    public void DistorEffect(float value)
    {
        mixer.audioMixer.SetFloat("Distor", value);
    }

    public void LowEffect(float value)
    {
        mixer.audioMixer.SetFloat("Low", value * 2);
    }

    public void MidEffect(float value)
    {
        mixer.audioMixer.SetFloat("Mid", value * 2);
    }

    public void HighEffect(float value)
    {
        mixer.audioMixer.SetFloat("High", value * 2);
    }

    public float CrossFadeVol {
        get
        {
            return crossFade.GetComponent<UISlider>().value;
        }

        // Ignores value and reads the slider v. The left deck gets (1 - v) × volumeLeft and the
        // right gets v × volumeRight, and an unset pref reads 0. With v = 0.45 and both prefs at
        // 1, left plays at 0.55 and right at 0.45, and crossFadeState stores floor(4.5) = 4.
        set
        {
            if (isLeft == 1)
            {
                GetComponent<AudioSource>().volume = (1 - crossFade.GetComponent<UISlider>().value) * PlayerPrefs.GetFloat("volumeLeft");
                PlayerPrefs.SetFloat("Left", GetComponent<AudioSource>().volume);
            }
            else
            {
                GetComponent<AudioSource>().volume = crossFade.GetComponent<UISlider>().value * PlayerPrefs.GetFloat("volumeRight");
                PlayerPrefs.SetFloat("Right", GetComponent<AudioSource>().volume);
            }
            int k = Mathf.FloorToInt(crossFade.GetComponent<UISlider>().value * 10);
            PlayerPrefs.SetInt("crossFadeState", k);
        }
    }   
}
