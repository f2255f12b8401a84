/*
 * Records from the first microphone into a 44.1 kHz mono take and joins the takes made between
 * pauses into one clip, clip2. StartRecording resets both clips and both timers. Pause ends the
 * device and folds the current take into clip2 through TrimClip, and Unpause starts a fresh take.
 * StopRecording does the same fold and then releases both clips. Update advances recordingTime and
 * pauserTime only while recording and not paused, and it stops the recording just before
 * MaxRecordingTime seconds.
 */
using UnityEngine;

public class MicrophoneRecord : MonoBehaviour
{
    public bool Recording;
    public bool Paused;
    public int MaxRecordingTime = 600;

    private bool micIn;
    private string deviceName;
    private AudioClip clip;
    private AudioClip clip2;

    private float recordingTime;
    private float pauserTime;

    /// <summary>
    /// Returns whether any microphone exists and, if one does, picks the first listed device.
    /// StartRecording does nothing when this returns false.
    /// </summary>
    public bool Init()
    {
        micIn = false;
        Recording = false;

        if (Microphone.devices.Length > 0)
        {
            micIn = true;

            deviceName = Microphone.devices[0];
            Debug.Log(deviceName);
        }
        else
        {
            micIn = false;
            Debug.Log("Microphone not Connected");
        }
        return micIn;
    }

    void Start()
    {
        Paused = false;
        Recording = false;
        clip2 = null;
        nulling();
    }

    // Update is called once per frame
    void Update()
    {
        if (Recording && !Paused)
        {
            // The 0.1 s margin stops the take before the device's buffer is full. With the default
            // of 600, the stop comes once recordingTime passes 599.9.
            if (recordingTime + 0.1f < MaxRecordingTime)
            {
                recordingTime += Time.deltaTime;
                pauserTime += Time.deltaTime;
            }
            else
            {
                StopRecording();
            }
        }
    }

    /// <summary>
    /// Formats seconds as minutes and seconds, so 125.5 gives "02 : 05.50".
    /// </summary>
    string TimeFormat(float t)
    {
        return Mathf.Floor(Mathf.Abs(t / 60)).ToString("00") + " : " + (t % 60).ToString("00.00");
    }

    /// <summary>
    /// The first take copies 44100 × recordingTime floats into a clip with half that many samples,
    /// two channels and 22050 Hz. For example, 2 s gives 88200 floats and 44100 samples. Later
    /// takes append 44100 × pauserTime floats to the earlier data.
    /// </summary>
    private void TrimClip()
    {
        if (clip)
        {
            if (!clip2)
            {
                recordingTime = Mathf.Clamp(recordingTime - Time.deltaTime, 0.05f, recordingTime);
                float[] new_data = new float[(int)(44100 * recordingTime)];
                Debug.Log("nexttrim" + new_data.Length);
                clip.GetData(new_data, 0);

                clip2 = AudioClip.Create("RecordedSound", new_data.Length / 2, 2, 22050, false);
                clip2.SetData(new_data, 0);
                new_data = null;

                nulling();
            }
            else
            {
                float[] clip2_data = new float[clip2.samples * 2 + 44100];
                clip2.GetData(clip2_data, 0);
                clip2 = null;
                Resources.UnloadUnusedAssets();

                int offset = (int)(44100 * pauserTime);
                float[] offset_data = new float[offset];
                clip.GetData(offset_data, 0);

                nulling();

                Debug.Log("nexttrim");
                // With an earlier clip2 of 44100 samples and a pauserTime of 1, clip2_data holds
                // 132300 floats and offset is 44100. The new clip then has (132300 + 44100 −
                // 22050) / 2 = 77175 samples, and the take is written from sample 77175 − 33075 −
                // 1 = 44099.
                clip2 = AudioClip.Create("RecordedSound", (clip2_data.Length + offset - 22050) / 2, 2, 22050, false);
                clip2.SetData(clip2_data, 0);
                clip2.SetData(offset_data, ((clip2.samples - (offset + 22050) / 2) - 1));

                clip2_data = null;
                offset_data = null;

                nulling();
            }
        }
    }

    private void MonoToStereo(AudioClip mono, AudioClip stereo, bool killMono)
    {
        int samples = mono.samples;
        float[] data = new float[samples];
        mono.GetData(data, 0);
        if (killMono)
        {
            mono = null;
            Resources.UnloadUnusedAssets();
        }

        float[] stereoData = new float[samples * 2];
        for (int i = 0; i < data.Length; i++)
        {
            stereoData[2 * i] = stereoData[(2 * i) + 1] = data[i];
        }
        data = null;

        stereo = null;
        Resources.UnloadUnusedAssets();

        stereo = AudioClip.Create("RecordedStereo", samples, 2, 44100, false);
        stereo.SetData(stereoData, 0);
        stereoData = null;

        Resources.UnloadUnusedAssets();
    }

    public void Pause()
    {
        if (Recording)
        {
            // Removes the last frame's time, with a floor of 0.05 s, before TrimClip sizes the
            // take from it. Afterwards pauserTime is set to zero so the next take is timed on its
            // own.
            pauserTime = Mathf.Clamp(pauserTime - Time.deltaTime, 0.05f, pauserTime);

            Microphone.End(deviceName);
            Paused = true;

            TrimClip();

            pauserTime = 0;
        }
    }

    public void Unpause()
    {
        if (Recording)
        {
            clip = Microphone.Start(deviceName, false, MaxRecordingTime, 44100);
            Paused = false;

            Resources.UnloadUnusedAssets();
        }
    }

    public void nulling()
    {
        clip = null;
        Resources.UnloadUnusedAssets();
    }

    private void SaveClip()
    {
        clip2 = null;
        nulling();
    }

    public void StartRecording()
    {
        if (Init())
        {
            nulling();
            clip2 = null;

            clip = Microphone.Start(deviceName, false, MaxRecordingTime, 44100);
            recordingTime = 0;
            pauserTime = 0;
            Recording = true;
            Paused = false;
        }
    }

    public void StopRecording()
    {
        Recording = false;
        Microphone.End(deviceName);
        TrimClip();
        SaveClip();
    }
}
