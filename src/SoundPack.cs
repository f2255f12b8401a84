/*
 * Loads sets of audio clips from Resources folders, keeps one set active, and loads audio files
 * the user picks from disk. Start fills preset1 and padSounds and points songs at preset1.
 * ChangePreset nulls the other preset arrays, unloads unused assets, refills one set and rebuilds
 * nameTrack from its clip names. ShowOpenFileDialog opens a file dialog; a selection adds the path
 * and file name to pathLoadTrack and nameLoadTrack at once, and adds the length to
 * durationLoadTrack when LoadTrackDuration ends. AddTrack decodes a file into a given object's
 * AudioSource and reports the end through isLoaded.
 */
using System;

using UnityEngine;

using System.Collections;

using System.Collections.Generic;


public class SoundPack : MonoBehaviour
{

    /// <summary>
    /// The active set. After Start or ChangePreset it refers to the same array as one presetN field
    /// rather than a copy, so nulling that field's slots also empties songs.
    /// </summary>
    public AudioClip[] songs;
    /// <summary>
    /// Each presetN array is filled in place by its LoadPresetN method from index 0. Its length,
    /// fixed before loading, must be at least the clip count of its folder, or the fill throws
    /// IndexOutOfRangeException; slots past the loaded count keep their old contents.
    /// </summary>
    public AudioClip[] preset1;
    public AudioClip[] preset2;
    public AudioClip[] preset3;
    public AudioClip[] preset4;
    public AudioClip[] preset5;
    public AudioClip[] preset6;
    public AudioClip[] preset7;
    public AudioClip[] preset8;
    public AudioClip[] preset9;
    public AudioClip[] preset10;
    public AudioClip[] preset11;
    public AudioClip[] preset12;

    /// <summary>
    /// Filled once in Start from Snd/Oneshots under the same length rule; ChangePreset never clears
    /// or reloads it.
    /// </summary>
    public AudioClip[] padSounds;

    /// <summary>
    /// Names of the clips in songs, in the same order; replaced by a new list each time songs
    /// changes, so a reference to the old list held elsewhere stops tracking it.
    /// </summary>
    public List<string> nameTrack;
    /// <summary>
    /// File names picked through the dialog, in pick order, one per entry of pathLoadTrack.
    /// </summary>
    public List<string> nameLoadTrack;
    public List<string> pathLoadTrack;
    /// <summary>
    /// Lengths in seconds of picked files, one entry per finished LoadTrackDuration.
    /// </summary>
    public List<float> durationLoadTrack;
    public AudioClip LoadTrack;

    /// <summary>
    /// Set by both LoadAudioFile and LoadTrackDuration with no yield between setting and using it,
    /// so each reads its own clip. Afterwards it holds the clip of whichever finished last, or
    /// null.
    /// </summary>
    public AudioClip new_clip;

    List<Track> list = new List<Track>();

    private int j;
    /// <summary>
    /// Set false by AddTrack and true when LoadAudioFile ends.
    /// </summary>
    public bool isLoaded=false;

    /// <summary>
    /// Read by the dialog callback: the exact value "RightAddTrackBtn" picks that object, while
    /// anything else, null included, picks "LeftAddTrackBtn".
    /// </summary>
    public string namePressedBtn;
    /// <summary>
    /// Added as a child by ShowOpenFileDialog; it needs a UIOpenFileDialogClassic component for the
    /// file-selected event to be found.
    /// </summary>
    public GameObject fileDialog_prefab;



    /// <summary>
    /// Fills preset1 from Snd/preset4. Folder numbers run three above field numbers for all twelve
    /// sets, so presetN reads Snd/preset(N+3). The foreach casts each loaded asset to AudioClip, so
    /// a non-audio asset in the folder throws InvalidCastException.
    /// </summary>
    void LoadPreset1()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset4"))
        {
            preset1[i] = file;
            i++;
        }
    }


    /// <summary>
    /// Same fill as the preset loaders, reading Snd/Oneshots into padSounds.
    /// </summary>
    void LoadPadSounds()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/Oneshots"))
        {
            padSounds[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset2 from Snd/preset5 by the same rule.
    /// </summary>
    void LoadPreset2()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset5"))
        {
            preset2[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset3 from Snd/preset6 by the same rule.
    /// </summary>
    void LoadPreset3()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset6"))
        {
            preset3[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset4 from Snd/preset7 by the same rule.
    /// </summary>
    void LoadPreset4()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset7"))
        {
            preset4[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset5 from Snd/preset8 by the same rule.
    /// </summary>
    void LoadPreset5()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset8"))
        {
            preset5[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset6 from Snd/preset9 by the same rule.
    /// </summary>
    void LoadPreset6()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset9"))
        {
            preset6[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset7 from Snd/preset10 by the same rule.
    /// </summary>
    void LoadPreset7()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset10"))
        {
            preset7[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset8 from Snd/preset11 by the same rule.
    /// </summary>
    void LoadPreset8()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset11"))
        {
            preset8[i] = file;
            i++;
        }
    }

    /// <summary>
    /// Fills preset9 from Snd/preset12 by the same rule.
    /// </summary>
    void LoadPreset9()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset12"))
        {
            preset9[i] = file;
            i++;
        }
    }


    /// <summary>
    /// Fills preset10 from Snd/preset13 by the same rule.
    /// </summary>
    void LoadPreset10()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset13"))
        {
            preset10[i] = file;
            i++;
        }
    }


    /// <summary>
    /// Fills preset11 from Snd/preset14 by the same rule.
    /// </summary>
    void LoadPreset11()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset14"))
        {
            preset11[i] = file;
            i++;
        }
    }


    /// <summary>
    /// Fills preset12 from Snd/preset15 by the same rule.
    /// </summary>
    void LoadPreset12()
    {
        int i = 0;
        foreach (AudioClip file in Resources.LoadAll("Snd/preset15"))
        {
            preset12[i] = file;
            i++;
        }
    }





    /// <summary>
    /// Runs once before the first frame: fills preset1 and padSounds, then makes preset1 the active
    /// set.
    /// </summary>
    void Start()
    {
        LoadPreset1();
        LoadPadSounds();
        nameTrack = new List<string>();
        // This array is replaced on the next line, so songs ends as preset1 itself.
        songs = new AudioClip[10];

        songs = preset1;

        // Every slot of songs must hold a clip. An empty slot, such as one left when the folder
        // holds fewer clips than the array, makes the name lookup throw; Start ends there with
        // nameTrack only partly filled.
        for (int i = 0; i < songs.Length; i++)
        {
            nameTrack.Add(songs[i].name);
        } 
    }   

    /// <summary>
    /// Switches the active set to preset Num, for Num 1 to 12. The code after the Num == 1 test
    /// runs for every Num, so preset1 is always reloaded and made active first. For Num 2 to 12,
    /// the matching block below then nulls preset1 again and loads its own set. A Num outside 1 to
    /// 12 ends with preset1 active and the other arrays untouched. Arrays keep their length; only
    /// their slots are nulled and refilled.
    /// </summary>
    public void ChangePreset(int Num)
    {
        // Num 1: null every slot of presets 2 to 12 so those arrays no longer hold their clips
        // when unused assets are unloaded.
        if (Num == 1)
        {
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }

            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }
        }

        // Runs for every Num. It frees assets that nothing references, which after the loops above
        // includes clips held only by the nulled slots. It returns an operation this code does not
        // wait on.
        Resources.UnloadUnusedAssets();

        // preset1 is refilled here whatever Num is. With Num 3, for example, it loads now and is
        // nulled again in the Num 3 block before preset3 loads from Snd/preset6.
        LoadPreset1();
        
        // Replaced on the next line, so songs becomes preset1 itself.
        songs = new AudioClip[preset1.Length];

        songs = preset1;

        nameTrack = new List<string>();

        // nameTrack is rebuilt in array order, under the same rule that every slot must hold a
        // clip.
        for (int i = 0; i < songs.Length; i++)
        {
            nameTrack.Add(songs[i].name);
        }
        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 2)
        {
            // Num 2: null every set except preset2, including preset1 loaded just above. Then
            // unload, refill preset2 from Snd/preset5 and rebuild nameTrack.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }

            Resources.UnloadUnusedAssets();

            LoadPreset2();
            
            // The sized array is discarded on the next line; songs ends as preset2 itself.
            songs = new AudioClip[preset2.Length];

            songs = preset2;

            nameTrack = new List<string>();

            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 3)
        {
            // Num 3: same steps, keeping preset3 and refilling it from Snd/preset6.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }

            Resources.UnloadUnusedAssets();

            LoadPreset3();

            songs = new AudioClip[preset3.Length];

            songs = preset3;
            nameTrack = new List<string>();

            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

         /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 4)
        {
            // Num 4: same steps, keeping preset4 and refilling it from Snd/preset7.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }

            Resources.UnloadUnusedAssets();

            LoadPreset4();
            songs = new AudioClip[preset4.Length];
            songs = preset4;
            nameTrack = new List<string>();
            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 5)
        {
            // Num 5: same steps, keeping preset5 and refilling it from Snd/preset8.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }

            Resources.UnloadUnusedAssets();

            LoadPreset5();
            songs = new AudioClip[preset5.Length];
            songs = preset5;
            nameTrack = new List<string>();
            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 6)
        {
            // Num 6: same steps, keeping preset6 and refilling it from Snd/preset9.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }

            Resources.UnloadUnusedAssets();

            LoadPreset6();
            songs = new AudioClip[preset6.Length];
            songs = preset6;
            nameTrack = new List<string>();
            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 7)
        {
            // Num 7: same steps, keeping preset7 and refilling it from Snd/preset10.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }
            
            Resources.UnloadUnusedAssets();

            LoadPreset7();
            songs = new AudioClip[preset7.Length];
            songs = preset7;

            nameTrack = new List<string>();

            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 8)
        {
            // Num 8: same steps, keeping preset8 and refilling it from Snd/preset11.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }

            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }

            Resources.UnloadUnusedAssets();

            LoadPreset8();
            songs = new AudioClip[preset8.Length];
            songs = preset8;

            nameTrack = new List<string>();

            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 9)
        {
            // Num 9: same steps, keeping preset9 and refilling it from Snd/preset12.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            
            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }

            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }

            /////////////////////////////////////////////////////////

            Resources.UnloadUnusedAssets();

            LoadPreset9();
            songs = new AudioClip[preset9.Length];
            songs = preset9;

            nameTrack = new List<string>();

            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }


        /////////////////////////////////////////////////////////////////////////////////////

        if (Num == 10)
        {
            // Num 10: same steps, keeping preset10 and refilling it from Snd/preset13.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }
            
            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            for (int i = 0; i < preset12.Length; i++)
            {
                preset12[i] = null;
            }


            Resources.UnloadUnusedAssets();

            LoadPreset10();
            songs = new AudioClip[preset10.Length];
            songs = preset10;
            
            nameTrack = new List<string>();

            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////
         if (Num == 11)
     {
         // Num 11: same steps, keeping preset11 and refilling it from Snd/preset14.
         for (int i = 0; i < preset1.Length; i++)
             {
             preset1[i] = null;
             }
         for (int i = 0; i < preset2.Length; i++)
             {
                 preset2[i] = null;
             }
         for (int i = 0; i < preset3.Length; i++)
             {
                 preset3[i] = null;
             }
         for (int i = 0; i < preset4.Length; i++)
             {
                 preset4[i] = null;
             }
         for (int i = 0; i < preset5.Length; i++)
             {
                 preset5[i] = null;
             }
         for (int i = 0; i < preset6.Length; i++)
             {
                 preset6[i] = null;
             }
         for (int i = 0; i < preset7.Length; i++)
             {
                 preset7[i] = null;
             }
         for (int i = 0; i < preset8.Length; i++)
             {
                 preset8[i] = null;
             }
         for (int i = 0; i < preset9.Length; i++)
             {
                 preset9[i] = null;
             }
         for (int i = 0; i < preset10.Length; i++)
             {
                 preset10[i] = null;
             }

    for (int i = 0; i < preset12.Length; i++)
    {
        preset12[i] = null;
    }

    Resources.UnloadUnusedAssets();

             LoadPreset11();
     // As in each block, songs becomes the refilled array itself and nameTrack lists its clip
     // names.
     songs = new AudioClip[preset11.Length];
     songs = preset11;

     nameTrack = new List<string>();

     for (int i = 0; i < songs.Length; i++)
     {
         nameTrack.Add(songs[i].name);
     }
 }

        /////////////////////////////////////////////////////////////////////////////////////
        if (Num == 12)
        {
            // Num 12: same steps, keeping preset12 and refilling it from Snd/preset15.
            for (int i = 0; i < preset1.Length; i++)
            {
                preset1[i] = null;
            }
            for (int i = 0; i < preset2.Length; i++)
            {
                preset2[i] = null;
            }
            for (int i = 0; i < preset3.Length; i++)
            {
                preset3[i] = null;
            }
            for (int i = 0; i < preset4.Length; i++)
            {
                preset4[i] = null;
            }
            for (int i = 0; i < preset5.Length; i++)
            {
                preset5[i] = null;
            }
            for (int i = 0; i < preset6.Length; i++)
            {
                preset6[i] = null;
            }
            for (int i = 0; i < preset7.Length; i++)
            {
                preset7[i] = null;
            }
            for (int i = 0; i < preset8.Length; i++)
            {
                preset8[i] = null;
            }
            for (int i = 0; i < preset9.Length; i++)
            {
                preset9[i] = null;
            }
            for (int i = 0; i < preset10.Length; i++)
            {
                preset10[i] = null;
            }
            for (int i = 0; i < preset11.Length; i++)
            {
                preset11[i] = null;
            }

            Resources.UnloadUnusedAssets();

            LoadPreset12();
            songs = new AudioClip[preset12.Length];
            songs = preset12;

            nameTrack = new List<string>();

            // Last step for Num 12. No block follows, so a value matching none of the tests keeps
            // the preset1 state set near the top.
            for (int i = 0; i < songs.Length; i++)
            {
                nameTrack.Add(songs[i].name);
            }
        }

    }

    /// <summary>
    /// Decodes the file at path into disk's AudioSource, which disk must have. isLoaded is false
    /// until the coroutine ends. A second call before the first ends sets it false again, and it
    /// turns true when the first of the two finishes.
    /// </summary>
    public void AddTrack(string path, GameObject disk)
    {
        isLoaded = false;
        // Runs as a coroutine on this object, so deactivating or destroying its GameObject stops
        // the load before isLoaded turns true.
        StartCoroutine(LoadAudioFile(path, disk));
    }

    /// <summary>
    /// Reads the file through WWW with up to three file URL forms, each tried only after the one
    /// before reported an error, then decodes by extension.
    /// </summary>
    IEnumerator LoadAudioFile(string path, GameObject disk)
    {
        string type = string.Empty;

        // Takes the last three characters, so "song.flac" gives "lac", which matches neither
        // decoding branch below.
        for (int i = path.Length - 3; i < path.Length; i++)
        {
            type += char.ToLower(path[i]);
        }

        // The path's last three characters, in lower case, pick the decoder. For example,
        // "/sdcard/a.mp3" and "A.MP3" give "mp3". A path shorter than three characters throws here.
        WWW www = new WWW("file: //" + path);

        // Waits until the request completes; error is non-null when it failed.
        yield return www;


        // After the third form, www holds that try's result whether or not it succeeded, and the
        // check below decides.
        if (www.error != null)
        {
            Debug.Log(www.error);
            www = new WWW("file://" + path);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
                www = new WWW("file:///" + path);
                yield return www;

                if (www.error != null)
                {
                    Debug.Log(www.error);
                }
            }
        }

        // If every attempt failed, or the extension is neither mp3 nor wav, new_clip stays null.
        new_clip = null;
        // Only an error-free request is decoded, and an mp3 or wav extension picks the AudioType.
        if (www.error == null)
        {
                if (type == "mp3")
                {
                    // Both flags false: a 2D clip decoded in full rather than streamed.
                    new_clip = www.GetAudioClip(false,  false, AudioType.MPEG);
                }

                else
                    if (type == "wav")
                    {
                        new_clip = www.GetAudioClip(false, false, AudioType.WAV);
                    }

        }

        // The disk gets new_clip, null when loading failed, and isLoaded becomes true either way,
        // so callers polling isLoaded only learn that the coroutine finished.
        disk.GetComponent<AudioSource>().clip = new_clip;
        isLoaded = true;
        // Drops this coroutine's reference to the request before asking Unity to unload
        // unreferenced assets.
        www = null;
        Resources.UnloadUnusedAssets();
        
    }

    // Загрузка треков

    IEnumerator LoadTrackDuration(string path)
    {

        // Same extension check, URL fallback and decoding as LoadAudioFile. Here the clip serves
        // only to record its length and is not assigned to any AudioSource.
        string type = string.Empty;

        for (int i = path.Length - 3; i < path.Length; i++)
        {
            type += char.ToLower(path[i]);
        }

        // First of the three URL forms; the next two run only after an error.
        WWW www = new WWW("file: //" + path);

        yield return www;


        if (www.error != null)
        {
            Debug.Log(www.error);
            www = new WWW("file://" + path);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
                www = new WWW("file:///" + path);
                yield return www;

                if (www.error != null)
                {
                    Debug.Log(www.error);
                }
            }
        }

        new_clip = null;
        if (www.error == null)
        {

            if (type == "mp3")
            {
                // Decoded in full so its length can be read below.
                new_clip = www.GetAudioClip(false, false, AudioType.MPEG);
            }

            else
                if (type == "wav")
                {
                    new_clip = www.GetAudioClip(false, false, AudioType.WAV);
                }

        }

        // A file that failed to load counts 0 s. Durations are appended when each coroutine ends,
        // so their order follows completion order.
        durationLoadTrack.Add(new_clip != null ? new_clip.length : 0);
        www = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Each call adds a dialog child and a callback on its file-selected event. The work runs in
    /// that callback when the user picks a file.
    /// </summary>
    public void ShowOpenFileDialog()
    {
        // NGUITools.AddChild instantiates the prefab under this object.
        GameObject child = NGUITools.AddChild(gameObject, fileDialog_prefab);
        UIOpenFileDialogClassic dialog = child.GetComponent<UIOpenFileDialogClassic>();
        EventDelegate.Add(dialog.onFileSelected, delegate()
        {
            Debug.Log("choosen");
            // The callback finds the dialog again by the name "PopupOpenFile(Clone)" for each read
            // rather than through dialog. It therefore reads whichever object of that name
            // GameObject.Find returns.
            pathLoadTrack.Add(GameObject.Find("PopupOpenFile(Clone)").GetComponent<UIOpenFileDialogClassic>().filePath);
            // nameStart ends as the 1-based position of the last '/', which is the index just past
            // it. For "/sdcard/Music/a.mp3", nameStart is 13 and Substring(13) is "a.mp3". With no
            // '/', nameStart stays 0 and the whole path is kept.
            int charr = 0;
            int nameStart = 0;
            char mychar;
            // The same path, read again from the dialog object, is scanned character by character.
            String str = GameObject.Find("PopupOpenFile(Clone)").GetComponent<UIOpenFileDialogClassic>().filePath;
            for (int i = 0; i < str.Length; i++)
            {
                mychar = str[i];
                charr++;
                // Only '/' counts as a separator, so a path using backslashes keeps its folders in
                // the name.
                if (mychar == '/')
                {
                    nameStart = charr;
                }
            }
            // charr has reached str.Length here.
            Debug.Log("charr" + charr);
            // The text after the last '/'; a path ending in '/' gives an empty name.
            nameLoadTrack.Add(GameObject.Find("PopupOpenFile(Clone)").GetComponent<UIOpenFileDialogClassic>().filePath.Substring(nameStart));
            // The length arrives later, when the coroutine ends, so durationLoadTrack lags the
            // name and path lists until then.
            StartCoroutine(LoadTrackDuration(GameObject.Find("PopupOpenFile(Clone)").GetComponent<UIOpenFileDialogClassic>().filePath));
            // Both button objects must exist with an OtherButtonControl component, since each
            // branch calls it directly.
            if (namePressedBtn == "RightAddTrackBtn")
            {
                GameObject.Find("RightAddTrackBtn").GetComponent<OtherButtonControl>().AddObject();
            }
            else
            {
                GameObject.Find("LeftAddTrackBtn").GetComponent<OtherButtonControl>().AddObject();
            }
        });
        
    }
}
